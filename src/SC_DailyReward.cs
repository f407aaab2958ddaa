/*
 * Activates the panel at most once per calendar day; the day is kept only in this instance's
 * memory.
 */
using UnityEngine;

public class SC_DailyReward : MonoBehaviour
{
    public static SC_DailyReward Instance;
    [SerializeField]
    private GameObject panel;
    private System.DateTime lastShown;

    private void Awake()
    {
        Instance = this;
    }

    public void TryShowDailyReward()
    {
        if (lastShown != System.DateTime.Today)
        {
            lastShown = System.DateTime.Today;
            panel.SetActive(true);
        }
    }
}
