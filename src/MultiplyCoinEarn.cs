/*
 * OnClickMultiply adds (multiplier − 1) × levelCoins to the total and scales levelCoins, then
 * hides the offer; with multiplier 3, a level worth 100 adds 200.
 */
using UnityEngine;

public class MultiplyCoinEarn : MonoBehaviour
{
    public static MultiplyCoinEarn instance;
    public int multiplier = 3;
    [SerializeField]
    private GameObject offer;

    private void Awake()
    {
        instance = this;
    }

    public void OnClickMultiply()
    {
        GameManager.Instance.coins += GameManager.Instance.levelCoins * (multiplier - 1);
        GameManager.Instance.levelCoins *= multiplier;
        offer.SetActive(false);
    }
}
