/*
 * Runs a reward wheel. A spin draws a number from 0 to 99, turns the Spinner to the matching
 * segment, and then pays coins or offers a skin. OnEnable resets the buttons and masks, and
 * RewardSkinSetup picks the blue segment's prize: a buyable skin from shop page 3, or coins if
 * none is left. After the first result a rewarded ad can buy one more spin, which redraws while
 * excluding the band already won. After the second result the wheel closes after 1.5 seconds and
 * the daily reward is tried. angles carries the wheel's angle from one spin to the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WheelOfFortuneManager : MonoBehaviour
{
    [SerializeField]
    public GameObject Spinner;
    public float spinDuration;
    /// <summary>
    /// Centre angles of the segments. Spin adds numberTurnBeforeStop full turns and a jitter from
    /// -30 to 29 degrees.
    /// </summary>
    public int YellowRewardDegrees1 = 90;
    public int BleuRewardDegrees = 180;
    public int YellowRewardDegrees2 = 270;
    public int GreenRewardDegrees = 360;
    [SerializeField]
    public Text GreenCoinValue;
    public Text YellowCoinValue1;
    public Text YellowCoinValue2;
    public Text BlueCoinValue;
    [SerializeField]
    public GameObject BlueRewardPanelCoin;
    [SerializeField]
    public GameObject BlueRewardPanelSkin;
    /// <summary>
    /// Spin lerps from this z and then reduces it to the range 0 to 359, so the second spin starts
    /// where the first one stopped.
    /// </summary>
    private Vector3 angles = Vector3.zero;
    public bool secondSpin;
    public int numberTurnBeforeStop;
    public Button SpinButton;
    public Button SpinAgainButton;

    public int CoinValueGreen;
    public int CoinValueYellow;
    public int CoinValueBlue;

    public GameObject NewSkinPanel;
    public Image SkinIcon;
    public Image SkinRewardIcon;
    private bool AllSkinUnlock;
    public int indexSkinToUnlock;

    /// <summary>
    /// Half-open band [x, y) of the last result. On the second spin the draw repeats while the
    /// value falls inside this band.
    /// </summary>
    private Vector2 Intervalnumber = Vector3.zero;
    private int coinToWin;
    private bool IsSkinReward;
    public GameObject DisableMask1;
    public GameObject DisableMask2;
    public GameObject DisableMask3;
    public GameObject DisableMask4;
    public SC_SkinButton skinbutton;
    public AnimationCurve animCurve;
    private GameObject disableMask;
    private int randomValue;

    public Transform nothanks;

    Coroutine corout = null;
    // Start is called before the first frame update
    private void Start()
    {
        YellowCoinValue1.text = CoinValueYellow + "";
        YellowCoinValue2.text = CoinValueYellow + "";
        GreenCoinValue.text = CoinValueGreen + "";
    }

    private void OnEnable()
    {
        RewardSkinSetup();
        secondSpin = false;
        SpinAgainButton.gameObject.SetActive(false);
        SpinButton.gameObject.SetActive(true);
        nothanks.gameObject.SetActive(false);
        NewSkinPanel.SetActive(false);
        Spinner.transform.eulerAngles = Vector3.zero;
        DisableMask1.SetActive(false);
        DisableMask2.SetActive(false);
        DisableMask3.SetActive(false);
        DisableMask4.SetActive(false);
    }

    /// <summary>
    /// Each BUYABLE match overwrites the previous one, so the last buyable skin in the list becomes
    /// the blue prize. The coin panel is used only if skinbutton is still null after the loop.
    /// </summary>
    private void RewardSkinSetup()
    {
        foreach (SC_SkinButton sbutton in SC_ShopScreen.Instance.store_pages[3].skin_buttons)
        {
            if (sbutton.cl_buyable_item.buyable_status == SC_BuyableItem.BuyableStatus.BUYABLE)
            {
                SkinRewardIcon.sprite = sbutton.cl_buyable_item.spr_icon;
                skinbutton = sbutton;
                BlueRewardPanelCoin.SetActive(false);
                BlueRewardPanelSkin.SetActive(true);
            }
        }

        if (skinbutton == null)
        {
            AllSkinUnlock = true;
            BlueRewardPanelCoin.SetActive(true);
            BlueCoinValue.text = CoinValueBlue + "";
            BlueRewardPanelSkin.SetActive(false);
        }
    }

    /// <summary>
    /// Passes this GameObject's name to the activity's showVideo, and the result comes back through
    /// videoCallBack.
    /// </summary>
    public void AdRequest()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
        jo.Call("showVideo", transform.name);
        Debug.LogError("WheelOfFortuneManager   " + transform.name);
    }

    private void Success()
    {
        SpinAgainButton.gameObject.SetActive(false);
        SelectRandomReward();
        if (SC_SaveManager.saveContainer.b_gdpr_accepted)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("guiClick:rewardedAd:spinAgain:succes");
        }
    }

    /// <summary>
    /// The first spin draws freely. The second spin stops the no-thanks fade and redraws until the
    /// value leaves the previous band. For example, a first draw of 60 gives the band [50, 80), so
    /// any draw from 50 to 79 is repeated.
    /// </summary>
    public void SelectRandomReward()
    {
        if (secondSpin == false)
        {
            SpinButton.gameObject.SetActive(false);
            randomValue = Random.Range(0, 100);
        }
        else
        {
            SpinAgainButton.gameObject.SetActive(false);
            StopCoroutine(corout);
            nothanks.gameObject.SetActive(false);
            randomValue = Random.Range(0, 100);
            while (randomValue >= Intervalnumber.x && randomValue < Intervalnumber.y)
            {
                randomValue = Random.Range(0, 100);
            }
        }

        // Reset here so that a skin result on the blue segment pays no coins.
        coinToWin = 0;

        // The bands are 0 to 24 green (25%), 25 to 49 first yellow (25%), 50 to 79 second yellow
        // (30%) and 80 to 99 blue (20%). Each band also picks the mask that Spin shows afterwards.
        if (randomValue < 25)
        {
            StartCoroutine(Spin(GreenRewardDegrees + UnityEngine.Random.Range(-30, 30)));
            coinToWin = CoinValueGreen;
            disableMask = DisableMask1;
            IsSkinReward = false;
            Intervalnumber = new Vector2(0f, 25f);
        }
        else if (randomValue >= 25 && randomValue < 50)
        {
            StartCoroutine( Spin(YellowRewardDegrees1 + UnityEngine.Random.Range(-30, 30)));
            coinToWin = CoinValueYellow;
            disableMask = DisableMask2;
            IsSkinReward = false;
            Intervalnumber = new Vector2(25f, 50f);
        }
        else if (randomValue >= 50 && randomValue < 80)
        {
            StartCoroutine(Spin(YellowRewardDegrees2 + UnityEngine.Random.Range(-30, 30)));
            coinToWin = CoinValueYellow;
            disableMask = DisableMask3;
            IsSkinReward = false;
            Intervalnumber = new Vector2(50f, 80f);
        }
        else if (randomValue >= 80)
        {
            StartCoroutine(Spin(BleuRewardDegrees + UnityEngine.Random.Range(-30, 30)));
            disableMask = DisableMask4;
            Intervalnumber = new Vector2(80, 100f);
            // Blue pays CoinValueBlue only when RewardSkinSetup found no buyable skin; otherwise
            // the skin panel handles the prize.
            if (AllSkinUnlock == true)
            {
                coinToWin = CoinValueBlue;
                IsSkinReward = false;
            }
            else
            {
                IsSkinReward = true;
            }
        }
    }

    public void NoThanks()
    {
        disableWheelOfFortune();
        SC_DailyReward.Instance.TryShowDailyReward();
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the 1.5 seconds stretch or shrink with Time.timeScale.
    /// </summary>
    IEnumerator DisableWithDelay()
    {
        yield return new WaitForSeconds(1.5f);
        disableWheelOfFortune();
        SC_DailyReward.Instance.TryShowDailyReward();
    }

    public void disableWheelOfFortune()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs when Spin ends. A skin result hides the buttons and pops the skin panel, and UnlockSkin
    /// continues from there. A coin result pays at once, then either closes (after the second spin)
    /// or offers Spin Again and fades in no-thanks. That coroutine is kept in corout so
    /// SelectRandomReward can stop it.
    /// </summary>
    void claimRewardSpinner()
    {
        if (IsSkinReward == true)
        {
            SpinButton.gameObject.SetActive(false);
            SpinAgainButton.gameObject.SetActive(false);
            nothanks.gameObject.SetActive(false);
            SkinIcon.sprite = skinbutton.cl_buyable_item.spr_icon;
            StartCoroutine(UIManager.Instance.ObjectPop(0.5f, NewSkinPanel.transform));
        }
        else
        {
            GameManager.Instance.CollectCoins(coinToWin);
            CoinAnimation.LaunchCoinAnimation();
            coinToWin = 0;
            if (secondSpin)
            {
                StartCoroutine(DisableWithDelay());
            }
            else
            {
                corout = StartCoroutine(UIManager.Instance.ObjectEnableAndFadeIn(1, 1, nothanks));
                SpinButton.gameObject.SetActive(false);
                SpinAgainButton.gameObject.SetActive(true);
            }
            // secondSpin flips only after the branch, so the first result still takes the path
            // that offers another spin.
            if (secondSpin == false)
            {
                secondSpin = true;
            }
        }
    }

    /// <summary>
    /// With isSet true, the skin is also equipped and its shop button selected; with false, it is
    /// only granted. The flow then matches the coin path. skinbutton is cleared so the next
    /// OnEnable picks a new prize.
    /// </summary>
    public void UnlockSkin(bool isSet)
    {
        if (isSet)
        {
            SC_ShopScreen.Instance.ReceiveSkin(skinbutton, true);
            SC_ShopScreen.Instance.ChangeCurrentSkin(skinbutton.cl_buyable_item.buyable_type, skinbutton.cl_buyable_item.s_unique_name);
            SC_ShopScreen.Instance.SelectCurSkinButton(skinbutton);
        }
        else
        {
            SC_ShopScreen.Instance.ReceiveSkin(skinbutton, false);
        }
        if (secondSpin)
        {
            StartCoroutine(DisableWithDelay());
        }
        else
        {
            SpinAgainButton.gameObject.SetActive(true);
            corout = StartCoroutine(UIManager.Instance.ObjectEnableAndFadeIn(1, 1, nothanks));
        }
        if (secondSpin == false)
        {   
            secondSpin = true;
        }
        NewSkinPanel.SetActive(false);
        skinbutton = null;
    }

    public void SuccessSpinAgain()
    {
        SpinAgainButton.gameObject.SetActive(false);
        SelectRandomReward();
        if (SC_SaveManager.saveContainer.b_gdpr_accepted)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("guiClick:rewardedAd:spinAgain:succes");
        }
    }

    /// <summary>
    /// Only code "1" triggers the extra spin; other codes leave the wheel as it is.
    /// </summary>
    public void videoCallBack(string code)
    {
        if (code == "1")
        {
            Success();
        }
    }

    /// <summary>
    /// Eases the wheel by animCurve over spinDuration seconds of scaled time toward 360 times
    /// numberTurnBeforeStop plus degreesToRotate. With 5 turns and 100 degrees, the target is 1900.
    /// </summary>
    private IEnumerator Spin(int degreesToRotate)
    {
        SC_SoundManager.PlaySoundEffect("wheel", 1.0f);
        float startTime = Time.timeSinceLevelLoad;
        float startAngleZ = angles.z;
        // The loop can exit before the curve reaches 1, so the angle is set exactly after the
        // loop.
        while (Time.timeSinceLevelLoad <= startTime + spinDuration) {
            angles.z = Mathf.Lerp(startAngleZ, 360 * numberTurnBeforeStop + degreesToRotate, animCurve.Evaluate((Time.timeSinceLevelLoad - startTime) / spinDuration));
            Spinner.transform.localEulerAngles = angles;
            yield return null;
        }
        claimRewardSpinner();
        disableMask.SetActive(true);
        angles.z = 360 * numberTurnBeforeStop + degreesToRotate;
        // Integer division removes the whole turns: 1900 becomes 1900 minus 1800, which is 100.
        // With the jitter the target is at least 60, so the result is never negative.
        angles.z = angles.z - 360 * ((int)angles.z / 360);
        Spinner.transform.localEulerAngles = angles;
        yield return null;
    }
}
