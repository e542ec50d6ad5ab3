/*
 * Tests services that the start sequence sets up, without loading a scene: the prorated speed-up
 * cost, Facebook sign-in and audio playback reported through the log. The class does not derive
 * from ServerTest; it imports its static helpers, such as CaptureLog. xUnit builds a new instance
 * for each test, so the constructor resets the engine and clears both volume preferences. Each
 * test therefore starts from the default volumes.
 */
using System;
using Belsavel.Audio;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Social;
using UnityEngine;
using Xunit;
using static ServerTest;

[Collection("Engine")]
public class StartServicesTests
{
    public StartServicesTests()
    {
        // Resetting the engine before each test clears state left by the tests before it.
        Engine.Reset();
        PlayerPrefs.DeleteKey(AudioController.kMusicVolumeKey);
        PlayerPrefs.DeleteKey(AudioController.kSFXVolumeKey);
    }

    [Theory]
    [InlineData(600, 10, 0, 0)]      // no time left: free
    [InlineData(600, 10, -30, 0)]    // finished already
    [InlineData(600, 10, 600, 10)]   // all time left: full cost
    [InlineData(600, 10, 900, 10)]   // more than the duration: still the full cost
    [InlineData(600, 10, 150, 3)]    // 2.5 rounded up
    [InlineData(600, 10, 1, 1)]      // at least 1 while time is left
    [InlineData(0, 10, 5, 10)]       // no duration to scale by
    public void SpeedUpCostScalesWithTimeLeft(int maturity, int cost, int timeLeft, int expected)
    {
        // The cost is read through the factory, so the converter is registered before the call.
        CurrencyConverterFactory.SetCurrencyConverter(new AppCurrencyConverter());

        // For example, 150 s left of 600 s at a cost of 10 gives 2.5, which rounds up to 3.
        Assert.Equal(expected, CurrencyConverterFactory.GetFactory().ProratedFertilizeCost(maturity, cost, timeLeft, 1));
    }

    [Fact]
    public void SpeedUpCostCountsWholeIntervals()
    {
        // 61 s left of 600 s in 60 s intervals: 2 of 10 intervals, so 2 of 10 gems.
        Assert.Equal(2, new AppCurrencyConverter().ProratedFertilizeCost(600, 10, 61, 60));
    }

    [Fact]
    public void FacebookSignInEndsNotSignedIn()
    {
        string log = CaptureLog(() =>
        {
            // The order of AppInit's shared-init handler: the helper is set after Facebook starts.
            SocialPlatformUtils.Instance.Initialize();
            AppFacebookHandler.Instance.Initialize();
            SocialPlatformUtils.Instance.SetSocialPlatformAuthenticationHelper(new AppSocialPlatformAuthenticationHelper());
        });

        Assert.Contains("Facebook: not signed in", log);
        Assert.Null(new AppSocialUserProfileFactory().GetCurrentProfile());
    }

    [Fact]
    public void BackgroundMusicPlaysByFileName()
    {
        string log = CaptureLog(() =>
        {
            // The log names the track without its file extension.
            AudioController.Instance.PlayBGMusic("B2bg.ogg", true, true, false);
            Engine.Step(0.1f);
        });

        Assert.Contains("Audio: playing B2bg (loop) at volume 1", log);
    }

    [Fact]
    public void MutedMusicIsNotPlayedUntilTheVolumeIsRaised()
    {
        // The music volume is set to zero before playback starts.
        PlayerPrefs.SetFloat(AudioController.kMusicVolumeKey, 0f);

        string muted = CaptureLog(() =>
        {
            AudioController.Instance.PlayBGMusic("B2bg.ogg", true, true, false);
            AudioController.Instance.UpdateMusicVolumeWithUserSettings();
            Engine.Step(0.1f);
        });
        // With the volume at zero, playing and re-reading the settings produce no playback.
        Assert.DoesNotContain("Audio: playing", muted);

        PlayerPrefs.SetFloat(AudioController.kMusicVolumeKey, 0.5f);
        string raised = CaptureLog(() => AudioController.Instance.UpdateMusicVolumeWithUserSettings());
        // Raising the volume and re-reading the settings starts the muted track at the new volume.
        Assert.Contains("Audio: playing B2bg (loop) at volume 0.5", raised);
    }

    [Fact]
    public void SoundEffectsFollowTheEffectsVolume()
    {
        PlayerPrefs.SetFloat(AudioController.kSFXVolumeKey, 0f);
        // An effect at volume zero is not played.
        Assert.DoesNotContain("Audio: playing", CaptureLog(() => AudioController.Instance.PlaySFX("B2bg.ogg")));

        PlayerPrefs.SetFloat(AudioController.kSFXVolumeKey, 1f);
        // The new effects volume takes effect only after the settings are read again.
        AudioController.Instance.UpdateSFXVolumeWithUserSettings();
        Assert.Contains("Audio: playing B2bg once at volume 1", CaptureLog(() => AudioController.Instance.PlaySFX("B2bg.ogg")));
    }
}
