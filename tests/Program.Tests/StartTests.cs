/*
 * Tests what a started game shows and keeps up: HUD figures, the settings and rating dialogs, the
 * HUD's animator states, tutorial gating, level progress and coin redemption pricing. The UI tests
 * start from Start, which returns the HUD. They read labels by child path and open dialogs through
 * the HUD's button handlers. The later tests set manager data directly and call the managers
 * without a scene.
 */
using System;
using Belsavel.Audio;
using Belsavel.Core;
using Belsavel.Core.Initialization;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Tutorials;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class StartTests : ServerTest
{
    private static string Label(HUDView hud, string path)
    {
        // Reads the text of the HUD child at the given path, such as "CoinButton/CoinLabel".
        return hud.transform.Find(path).GetComponent<FontController>().text;
    }

    [Fact]
    public void J3_StartShowsTheHUDWithThePlayersFigures()
    {
        HUDView hud = Start();

        Assert.Equal(ServerUser.Coins.ToString(), Label(hud, "CoinButton/CoinLabel"));
        Assert.Equal(ServerUser.Gems.ToString(), Label(hud, "GemButton/GemLabel"));
        Assert.Equal(ServerUser.Level.ToString(), Label(hud, "ExpButton/LevelLabel"));
        Assert.Equal(ServerUser.Experience.ToString(), Label(hud, "ExpButton/ExpLabel"));
        // 4 of the 10 experience that level 1 spans.
        Assert.Equal(0.4f, hud.transform.Find("ExpButton/ExpProgressBar").GetComponent<UnityEngine.UI.Slider>().value, 3);
        // The first-time tutorial has not been completed, so it plays and is tracked.
        Assert.Equal(1, GameObject.Find("ApplicationController").GetComponent<TutorialAppEventBehaviour>().TrackedTutorialId);
    }

    [Fact]
    public void J4_HUDShowsTheNewBalanceAfterEachChange()
    {
        HUDView hud = Start();
        int coins = ServerUser.Coins;

        CurrencyManager.Instance.AddCurrency(25, CurrencyType.Coins);
        // The label changes as soon as the balance changes, with no engine step.
        Assert.Equal((coins + 25).ToString(), Label(hud, "CoinButton/CoinLabel"));

        CurrencyManager.Instance.SpendCurrency(100, CurrencyType.Coins);
        // 25 added and then 100 spent leave the label 75 below the start.
        Assert.Equal((coins - 75).ToString(), Label(hud, "CoinButton/CoinLabel"));
    }

    private static GameObject Open(Action press, string dialog)
    {
        press();
        // The dialog appears only after the press, so the engine is stepped until it is found.
        StepUntil(() => GameObject.Find(dialog) != null);
        return GameObject.Find(dialog);
    }

    private static void Close(GameObject dialog)
    {
        dialog.GetComponent<MessageView>().OnClosePressed();
        // Unity's == treats a destroyed object as null, so this waits until the dialog is
        // destroyed.
        StepUntil(() => dialog == null);
    }

    [Fact]
    public void J5_SettingsTurnTheMusicAndTheSoundOffAndOn()
    {
        HUDView hud = Start();
        GameObject dialog = Open(hud.OnSettingsButtonPressed, "SettingsDialog");
        // Music starts switched on.
        Assert.True(dialog.transform.Find("MusicToggle").GetComponent<Toggle>().isOn);
        string log = CaptureLog(() =>
        {
            dialog.GetComponent<SettingsView>().OnMusicToggled(false);
            dialog.GetComponent<SettingsView>().OnSoundToggled(false);
            AudioController.Instance.PlaySFX("sfx_pantry.ogg");
        });
        // With both toggles off, neither the running music nor the effect writes anything to the
        // log.
        Assert.DoesNotContain("Audio:", log);
        Close(dialog);

        dialog = Open(hud.OnSettingsButtonPressed, "SettingsDialog");
        // Reopening the dialog shows the toggles as they were left.
        Assert.False(dialog.transform.Find("MusicToggle").GetComponent<Toggle>().isOn);
        Assert.False(dialog.transform.Find("SoundToggle").GetComponent<Toggle>().isOn);
        log = CaptureLog(() =>
        {
            dialog.GetComponent<SettingsView>().OnMusicToggled(true);
            dialog.GetComponent<SettingsView>().OnSoundToggled(true);
            AudioController.Instance.PlaySFX("sfx_pantry.ogg");
        });
        // Turning music back on starts the background track again at full volume.
        Assert.Contains("Audio: playing B2bg (loop) at volume 1", log);
        Assert.Contains("Audio: playing sfx_pantry once at volume 1", log);
        Close(dialog);
    }

    [Fact]
    public void J5_StarRatingAsksToRateTheGameAndCloses()
    {
        HUDView hud = Start();
        GameObject dialog = Open(hud.OnStarRatingButtonPressed, "StarRatingDialog");
        Assert.Equal("Please take a moment to rate the game.", dialog.transform.Find("Message").GetComponent<FontController>().text);
        Close(dialog);
    }

    [Fact]
    public void HUDHideAndUnhideDriveTheAnimatorState()
    {
        HUDView hud = Start();
        var adapter = hud.GetComponent<AnimatorStateMachineAdapter>();

        HUDViewController.Hide();
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        // Hide and Unhide act through the animator, so the state is checked only after stepping
        // the engine.
        Assert.True(adapter.IsInState("Hidden"));

        HUDViewController.Unhide();
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.True(adapter.IsInState("Idle"));
    }

    [Fact]
    public void TutorialPlaysOnlyIfNotCompletedAndOneAtATime()
    {
        var tutorials = new UserTutorialsMessage();
        tutorials.completedTutorialIds.Add(1);
        TutorialManager.Instance.Data = tutorials;

        // Tutorial 1 is completed, so it is refused, and tutorial 0 is refused too.
        Assert.False(TutorialManager.Instance.PlayTutorial(1));
        Assert.False(TutorialManager.Instance.PlayTutorial(0));
        Assert.True(TutorialManager.Instance.PlayTutorial(2));
        // While tutorial 2 plays, another one is refused, so only one plays at a time.
        Assert.False(TutorialManager.Instance.PlayTutorial(3));
        Assert.True(TutorialManager.Instance.IsPlayingTutorial(2));
    }

    [Theory]
    [InlineData(1, 4, 0.4f)]
    [InlineData(2, 15, 0.25f)]
    [InlineData(2, 5, 0f)]       // below the level's start
    [InlineData(3, 30, 1f)]      // the last level of the schedule
    [InlineData(0, 5, 0f)]
    public void ExperienceProgressSpansTheLevel(int level, int experience, float expected)
    {
        var schedule = new LevelScheduleMessage();
        // The entry at index 1 is 0, and each later entry marks where the next level starts.
        schedule.levelExperience.AddRange(new[] { 0, 10, 30 });
        LevelScheduleManager.Instance.Data = schedule;

        // For example, level 2 with 15 experience spans 10 to 30, so it has covered 5 of 20, which
        // is 0.25.
        Assert.Equal(expected, LevelScheduleManager.Instance.ExperienceProgress(level, experience), 3);
    }

    [Fact]
    public void CoinShortfallIsPricedByTheSmallestRedemptionThatCoversIt()
    {
        // The schedule maps a coin amount to its price, so 500 coins cost 8 and 100 coins cost 2.
        var schedule = new Belsavel.Core.Protobuf.IntToIntDictionaryMessage();
        schedule.data[500] = 8;
        schedule.data[100] = 2;
        Belsavel.CurrencyShop.CoinRedemptionSchedule.Instance.Data = schedule;
        var converter = new AppCurrencyPackageConverter();

        // A shortfall of exactly 100 is covered by the 100 entry and costs 2.
        Assert.Equal(2, converter.FavorCostForCurrency(100, CurrencyType.Coins));
        // A shortfall of 101 needs the 500 entry, so the reward is the 500 coins.
        Assert.Equal(500, converter.RewardAmountForCurrency(101, CurrencyType.Coins));
        // Past the largest entry nothing covers the shortfall, and 0 is returned, as it is for
        // gems.
        Assert.Equal(0, converter.FavorCostForCurrency(501, CurrencyType.Coins));
        Assert.Equal(0, converter.FavorCostForCurrency(10, CurrencyType.Gems));
    }
}
