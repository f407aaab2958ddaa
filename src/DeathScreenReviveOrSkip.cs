/*
 * Freezes the game on death and shows one of two rewarded-ad offers, revive or skip level, with a
 * countdown that runs in real time. InitButton_Revive or InitButton_SkipLevel sets BT, shows the
 * matching button and starts Timer. AdRequest then stops the countdown and asks the Android
 * activity to play a video, passing this object's name. The result comes back as a code to
 * videoCallBack: success runs Revive or SkipLevel according to BT, and anything else finishes the
 * death. These paths, and a countdown that reaches zero, all end in ResetStateEnd, which restores
 * time scale and clears the character's death pause.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DeathScreenReviveOrSkip : MonoBehaviour
{
    [SerializeField]
    private GameObject screen;
    [SerializeField]
    private float menuDisappearanceDelay = 0.35f;
    [SerializeField]
    private int maxTimerValue = 10;
    [SerializeField]
    private GameObject timerGameObject;
    [SerializeField]
    private Image timerImage;
    [SerializeField]
    private Text timerText;
    [SerializeField]
    private GameObject reviveGameObject;
    [SerializeField]
    private GameObject skipGameObject;
    [SerializeField]
    private GameObject noThanksGameObject;

    /// <summary>
    /// videoCallBack reads this on success: "4" revives and "6" skips the level. It stays empty
    /// until an Init method runs.
    /// </summary>
    public string BT = "";

    private float currentTimerValue;
    /// <summary>
    /// The same object goes to BumpyPermanent for the offer button, and ResetStateEnd sets its key
    /// to true when the offer ends.
    /// </summary>
    private UIManager.MyKey stopBumpy;

    public event System.Action plannedAction;

    private void Awake()
    {
        // Hiding here keeps the screen off until one of the Init methods shows it.
        HideMenu();
        Debug.LogError("DeathScreenReviveOrSkip     "+transform.name);
    }

    /// <summary>
    /// Time.timeScale 0 stops gameplay, which is why Timer counts with unscaled delta time. Both
    /// offer buttons are hidden first so that each Init method shows only its own.
    /// </summary>
    private void ResetStateInit()
    {
        MainCharacter.Instance.deathPauseIfAd.shouldPause = true;
        Time.timeScale = 0;
        reviveGameObject.SetActive(false);
        skipGameObject.SetActive(false);
        screen.SetActive(true);
        currentTimerValue = maxTimerValue;
        timerText.text = currentTimerValue + "秒";
        timerImage.fillAmount = 1;
        timerGameObject.SetActive(true);
        noThanksGameObject.SetActive(false);
        StartCoroutine(UIManager.Instance.ObjectEnableAndFadeIn(1, 1, noThanksGameObject.transform));
    }

    public void InitButton_Revive() {
        BT = "4";
        ResetStateInit();
        stopBumpy = new UIManager.MyKey();
        StartCoroutine(UIManager.Instance.BumpyPermanent(0, 0.95f, 1.05f, 0.2f, true, stopBumpy, reviveGameObject.transform));
        plannedAction = Revive;
        reviveGameObject.SetActive(true);
        StartCoroutine(UIManager.Instance.ObjectPop(0.25f, this.reviveGameObject.transform));
        // Stopping by name before restarting keeps repeated Init calls from running two
        // countdowns. Stopping by string only works because Timer is also started by string.
        StopCoroutine("Timer");
        StartCoroutine("Timer");
    }

    public void InitButton_SkipLevel() {
        BT = "6";
        ResetStateInit();
        stopBumpy = new UIManager.MyKey();
        StartCoroutine(UIManager.Instance.BumpyPermanent(0, 0.95f, 1.05f, 0.2f, true, stopBumpy, skipGameObject.transform));
        plannedAction = SkipLevel;
        skipGameObject.SetActive(true);
        StartCoroutine(UIManager.Instance.ObjectPop(0.25f, this.skipGameObject.transform));
        StopCoroutine("Timer");
        StartCoroutine("Timer");
    }

    /// <summary>
    /// Counts down from maxTimerValue in real seconds. With a maximum of 10 and 2.6 left, the text
    /// shows 3 with the seconds suffix and the fill is 0.26. The value is clamped at zero so the
    /// fill never goes negative. Reaching zero finishes the death just as a declined offer would.
    /// </summary>
    IEnumerator Timer()
    {
        currentTimerValue = maxTimerValue;
        while (currentTimerValue > 0f)
        {
            currentTimerValue -= Time.unscaledDeltaTime;
            if (currentTimerValue < 0f) {
                currentTimerValue = 0f;
            }

            timerText.text = Mathf.RoundToInt(currentTimerValue) + "秒";
            timerImage.fillAmount = currentTimerValue / maxTimerValue;

            yield return null;
        }

        ResetStateEnd();
        MainCharacter.Instance.FinishDie();
    }

  public void AdRequest()
    {
        print("激励");
        // The countdown is stopped before the video so it cannot finish the death while the ad
        // plays.
        StopCoroutine("Timer");
        timerGameObject.SetActive(false);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The activity's showVideo receives this GameObject's name, and the outcome arrives as a
        // string through videoCallBack.
        jo.Call("showVideo", transform.name);
    }

    public void Failure()
    {
        ResetStateEnd();
        MainCharacter.Instance.FinishDie();
    }

  /// <summary>
  /// Does a full reset (menu hidden at once), then revives. The analytics event is sent only after
  /// the GDPR flag is accepted.
  /// </summary>
  private void Revive()
    {
        ResetStateEnd();
        MainCharacter.Instance.Revive();

        if (SC_SaveManager.saveContainer.b_gdpr_accepted)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("guiClick:rewardedAd:revive:success");
        }
    }

    private void SkipLevel()
    {
        // With partial set, the menu stays up for menuDisappearanceDelay real seconds while the
        // level skip starts.
        ResetStateEnd(true);
        GameManager.Instance.WatchAdDeathSkipLevel();
        if (SC_SaveManager.saveContainer.b_gdpr_accepted)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("guiClick:rewardedAd:skipLevel:success");
        }
    }

    /// <summary>
    /// Shared teardown for every outcome. shouldPause is cleared before deathPauseIfAd is set to
    /// null, because the other order would dereference null. Time scale returns to 1 last.
    /// </summary>
    private void ResetStateEnd(bool partial = false)
    {
        StopCoroutine("Timer");
        stopBumpy.key = true;
        // hide menu
        if (partial) {
            StartCoroutine(HideMenuDelayed());
        }
        else {
            HideMenu();
        }
        MainCharacter.Instance.deathPauseIfAd.shouldPause = false;
        MainCharacter.Instance.deathPauseIfAd = null;
        Time.timeScale = 1;
    }

    IEnumerator HideMenuDelayed()
    {
        // Uses real time, so the delay does not depend on the time scale that ResetStateEnd
        // restores right after this coroutine starts.
        yield return new WaitForSecondsRealtime(menuDisappearanceDelay);
        HideMenu();
    }

    private void HideMenu()
    {
        screen.SetActive(false);
        reviveGameObject.SetActive(false);
        skipGameObject.SetActive(false);
        timerGameObject.SetActive(false);
        noThanksGameObject.SetActive(false);
    }

       
    /// <summary>
    /// Code "1" means the video was watched, and BT then picks the reward; a success with any other
    /// BT does nothing. Every other code counts as a failure and finishes the death.
    /// </summary>
    public void videoCallBack(string code)
    { if (code == "1")
      { if (BT == "6")
        { SkipLevel(); }
        if (BT == "4")
        { Revive(); }
      }
      else
        { Failure(); }
   }
}
