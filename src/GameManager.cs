/*
 * Holds the level number and coin totals. StartLevel zeroes the level tally and resets the
 * character, and WatchAdDeathSkipLevel raises the level before doing the same.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public int level = 1;
    public int coins;
    public int levelCoins;
    public int coinMultiplier = 1;

    private void Awake()
    {
        Instance = this;
    }

    public void CollectCoins(int amount)
    {
        // With coinMultiplier 2, collecting 100 adds 200 to both the total and the level tally.
        coins += amount * coinMultiplier;
        levelCoins += amount * coinMultiplier;
    }

    public void WatchAdDeathSkipLevel()
    {
        level++;
        StartLevel();
    }

    public void StartLevel()
    {
        levelCoins = 0;
        MainCharacter.Instance.StartLevel();
    }
}
