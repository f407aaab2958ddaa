/*
 * Tracks the player's death, revive and portal state. Die calls the death screen's
 * InitButton_Revive on a death with no revive before it, and InitButton_SkipLevel on a death after
 * one. StartLevel restores the position recorded in Awake and clears both flags, so the next death
 * goes back to InitButton_Revive.
 */
using System.Collections;
using UnityEngine;

public class MainCharacter : MonoBehaviour
{
    public static MainCharacter Instance;
    public DeathPauseIfAd deathPauseIfAd;
    public bool isPortal;
    public bool isDead;
    public bool wasRevived;
    [SerializeField]
    private DeathScreenReviveOrSkip deathScreen;
    private Vector3 startPosition;

    public class DeathPauseIfAd
    {
        public bool shouldPause;
    }

    private void Awake()
    {
        Instance = this;
        startPosition = transform.position;
    }

    public void Die()
    {
        isDead = true;
        // A new DeathPauseIfAd on every death drops any shouldPause set during an earlier death.
        deathPauseIfAd = new DeathPauseIfAd();
        if (wasRevived)
        {
            deathScreen.InitButton_SkipLevel();
        }
        else
        {
            deathScreen.InitButton_Revive();
        }
    }

    public void Revive()
    {
        isDead = false;
        wasRevived = true;
    }

    public void FinishDie()
    {
        GameManager.Instance.StartLevel();
    }

    public void StartLevel()
    {
        transform.position = startPosition;
        isDead = false;
        wasRevived = false;
    }

    public IEnumerator SnapToPositionPortal(Vector3 target)
    {
        isPortal = true;
        // The wait uses scaled time, so with timeScale 0 the character never moves and isPortal
        // stays true.
        yield return new WaitForSeconds(0.2f);
        transform.position = target;
        isPortal = false;
    }
}
