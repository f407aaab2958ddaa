/*
 * xUnit tests that rebuild the example scene and drive it with Program.Run commands. They check
 * the death, revive and skip flow, the rewarded video offers, the wheel, the portal, the collect
 * panel and consent-gated analytics. The ad command sets each video result beforehand, and
 * UnityEngine.Random is seeded so spins land the same way on every run. Shown counts an object as
 * visible when GameObject.Find returns it, and Find matches only objects active in the hierarchy.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    public JobTests()
    {
        // videoResult is static and outlives a test, so it is reset to "1" before each rebuild.
        AndroidJavaObject.videoResult = "1";
        Program.Build();
    }

    private static void Run(params string[] commands) => Array.ForEach(commands, Program.Run);

    private static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void DeathPausesCountsDownInRealTimeAndVideoRevives()
    {
        // "wait 0.9" is 27 frames; with timeScale expected at 0, scaled time stands still and only
        // real-time waits and unscaled deltas advance.
        Run("die", "wait 0.9");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("NoThanks"));
        Assert.False(Shown("Skip"));
        // NoThanks is expected only after 1.2 s in total; Skip stays hidden because a first death
        // goes to InitButton_Revive.
        Run("wait 0.3");
        Assert.True(Shown("NoThanks"));
        Run("wait 1.8");
        // After 3.0 s of real time, the timer text is expected to read exactly the value asserted.
        Assert.Equal("7秒", GameObject.Find("Timer").GetComponent<Text>().text);
        Run("tap Revive");
        Assert.False(MainCharacter.Instance.isDead);
        Assert.False(Shown("Screen"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DeathAfterReviveOffersSkipLevelForVideo()
    {
        // The second death follows a revive, so wasRevived sends Die to InitButton_SkipLevel
        // instead.
        Run("die", "tap Revive", "die");
        Assert.False(Shown("Revive"));
        Run("tap Skip");
        // Level 2 matches WatchAdDeathSkipLevel's increment from 1.
        Assert.Equal(2, GameManager.Instance.level);
        Assert.True(Shown("Screen"));
        // 15 frames later, the screen is expected to have hidden itself.
        Run("wait 0.5");
        Assert.False(Shown("Screen"));
    }

    [Fact]
    public void ClosedVideoNoThanksOrTimeOutStartsLevelOver()
    {
        // Each entry is a comma-separated command list that ends the second death in a different
        // way: a closed video, NoThanks, or waiting out the timer.
        foreach (string end in new[] { "ad 0,tap Skip", "wait 1.5,tap NoThanks", "wait 10.1" })
        {
            Program.Build();
            // The portal first moves the character to (0, 0, 50), so a zero position afterwards
            // shows that StartLevel restored the start position.
            Run("enter Portal", "wait 0.5", "die", "tap Revive", "die");
            Run(end.Split(','));
            Assert.Equal(Vector3.zero, MainCharacter.Instance.transform.position);
            Assert.Equal(1, GameManager.Instance.level);
            Assert.False(Shown("Screen"));
            // StartLevel cleared wasRevived, so a new death is expected to offer Revive again.
            Run("die");
            Assert.True(Shown("Revive"));
        }
    }

    [Fact]
    public void StartScreenVideoDoublesLaterCoins()
    {
        UnityEngine.Random.InitState(1);
        // A closed video is expected to leave the offer up; the 0.1 s wait gives any delayed hide
        // time to run.
        Run("ad 0", "tap DoubleCoin", "wait 0.1");
        Assert.True(Shown("DoubleCoin"));
        Run("ad 1", "tap DoubleCoin", "tap Spin", "wait 3.5");
        Assert.False(Shown("DoubleCoin"));
        // The expected 200 is earned with the doubled multiplier already in effect.
        Assert.Equal(200, GameManager.Instance.coins);
    }

    [Fact]
    public void EndScreenVideoMultipliesLevelCoins()
    {
        UnityEngine.Random.InitState(1);
        Run("tap Spin", "wait 3.5", "ad 0", "tap Multiply");
        Assert.True(Shown("Multiply"));
        Run("ad 1", "tap Multiply");
        // 300 fits OnClickMultiply on a level worth 100: 100 + 100 × 2.
        Assert.Equal(300, GameManager.Instance.coins);
        Assert.False(Shown("Multiply"));
    }

    [Fact]
    public void WheelPaysMaskedSegmentSpinsAgainElsewhereAndCloses()
    {
        for (int seed = 0; seed < 20; seed++)
        {
            Program.Build();
            UnityEngine.Random.InitState(seed);
            WheelOfFortuneManager wheel = GameObject.Find("Wheel").GetComponent<WheelOfFortuneManager>();
            GameObject[] masks = { wheel.DisableMask1, wheel.DisableMask2, wheel.DisableMask3, wheel.DisableMask4 };
            Run("tap Spin", "wait 3.5");
            int won = Array.FindIndex(masks, m => m.activeSelf);
            // Index 0 of the active mask pays 100, indices 1 and 2 pay 50, and index 3 pays no
            // coins but opens NewSkin.
            Assert.Equal(new[] { 100, 50, 50, 0 }[won], GameManager.Instance.coins);
            Assert.Equal(won == 3, Shown("NewSkin"));
            // Keep closes any skin panel; with a closed video, SpinAgain is expected to stay.
            Run("tap Keep", "ad 0", "tap SpinAgain");
            Assert.True(Shown("SpinAgain"));
            Run("ad 1", "tap SpinAgain", "wait 3.5", "tap Keep", "wait 2");
            // The paid second spin is expected to land on another segment, leaving two masks
            // active.
            Assert.Equal(2, masks.Count(m => m.activeSelf));
            Assert.False(Shown("Wheel"));
            Assert.True(Shown("DailyReward"));
        }
    }

    [Fact]
    public void WheelSkinEquipOwnsAndWearsItKeepOnlyOwnsIt()
    {
        foreach (bool equip in new[] { true, false })
        {
            Program.Build();
            // Seed 4 is expected to land on the skin segment.
            UnityEngine.Random.InitState(4);
            Run("tap Spin", "wait 3.5", equip ? "tap Equip" : "tap Keep");
            // Page 3, button 1 is SkinB as built in Program.Build; Keep is expected to make it
            // owned without selecting or wearing it.
            SC_SkinButton skin = SC_ShopScreen.Instance.store_pages[3].skin_buttons[1];
            Assert.Equal(SC_BuyableItem.BuyableStatus.OWNED, skin.cl_buyable_item.buyable_status);
            Assert.Equal(equip, SC_ShopScreen.Instance.selected_skin_button == skin);
            Assert.Equal(equip, SC_ShopScreen.Instance.current_skins.ContainsValue("SkinB"));
        }
    }

    [Fact]
    public void WheelNoThanksClosesAndDailyRewardShowsOnceADay()
    {
        Run("tap Spin", "wait 3.5", "tap Keep", "wait 1.1", "tap WheelNoThanks");
        Assert.False(Shown("Wheel"));
        Assert.True(Shown("DailyReward"));
        // The panel is hidden by hand, so a second call on the same day is expected not to reopen
        // it.
        GameObject.Find("DailyReward").SetActive(false);
        SC_DailyReward.Instance.TryShowDailyReward();
        Assert.False(Shown("DailyReward"));
    }

    [Fact]
    public void PortalMovesCharacterWithSmokeAndWorksAgainAfterLeaving()
    {
        Run("enter Portal", "wait 0.3");
        Assert.Equal(new Vector3(0, 0, 50), MainCharacter.Instance.transform.position);
        Assert.True(GameObject.Find("Portal").GetComponent<ParticleSystem>().isPlaying);
        // Moving back to zero shows that the portal fires again on a second entry.
        MainCharacter.Instance.transform.position = Vector3.zero;
        Run("enter Portal", "wait 0.3");
        Assert.Equal(new Vector3(0, 0, 50), MainCharacter.Instance.transform.position);
    }

    [Fact]
    public void CollectPanelShowsSkinOrCoins()
    {
        Run("collect skin");
        Assert.True(Shown("SkinPanel"));
        Assert.False(Shown("CoinPanel"));
        Run("collect 250");
        Assert.False(Shown("SkinPanel"));
        // The coin amount is expected to appear as the panel's text.
        Assert.Equal("250", GameObject.Find("CoinPanel").GetComponent<Text>().text);
    }

    [Fact]
    public void ReviveSendsDesignEventOnlyWithConsent()
    {
        // GameAnalytics design events go to the console, so capturing Console.Out shows whether
        // one was sent.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Run("die", "tap Revive");
        Assert.DoesNotContain("GameAnalytics", output.ToString());
        // Consent lives in the static save container, which Build leaves as is, so it still holds
        // for the rebuilt scene.
        SC_SaveManager.saveContainer.b_gdpr_accepted = true;
        Program.Build();
        Run("die", "tap Revive");
        Console.SetOut(console);
        Assert.Contains("design event guiClick:rewardedAd:revive:success", output.ToString());
    }
}
