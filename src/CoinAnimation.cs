/*
 * Shows the coinBurst object for one second; calling LaunchCoinAnimation again stops any running
 * burst and restarts the second. Awake must have set Instance first.
 */
using System.Collections;
using UnityEngine;

public class CoinAnimation : MonoBehaviour
{
    public static CoinAnimation Instance;
    [SerializeField]
    private GameObject coinBurst;

    private void Awake()
    {
        Instance = this;
    }

    public static void LaunchCoinAnimation()
    {
        Instance.StopCoroutine("Burst");
        Instance.StartCoroutine("Burst");
    }

    private IEnumerator Burst()
    {
        coinBurst.SetActive(true);
        yield return new WaitForSeconds(1);
        coinBurst.SetActive(false);
    }
}
