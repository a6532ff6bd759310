/*
 * These tests check the platform hooks through their console lines: sound through the audio
 * plugin, interstitial ads, the analytics session and its events, immersive mode, the title's
 * language, and the time buckets of the finish event.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlatformTests
{
    static int Ads(Session s) => Regex.Matches(s.Out, "placeholder ad shown").Count;

    [Fact]
    public void SoundsGoThroughTheAudioPluginAndAnUnloadedOneIsRegisteredOnFirstPlay()
    {
        using var s = new Session();
        // kongDie is not loaded at start, so its first play logs the not-loaded line, registers it
        // with an ID and then plays it.
        Assert.DoesNotContain("kongDie.wav", s.Out);
        Sounds.playSound(Sounds.ESound.kongDie);
        Assert.Contains("Playind sound not loaded: kongDie.wav", s.Out);
        Assert.Matches("Registered kongDie.wav as ID \\d+\\s+AudioBypass: played kongDie.wav", s.Out);
        // Take clears the output, so the next read holds only the second play.
        s.Take();
        Sounds.playSound(Sounds.ESound.kongDie);
        Assert.Equal("AudioBypass: played kongDie.wav", s.Take().Trim());
    }

    [Fact]
    public void AnInterstitialShowsAtMostEvery12SecondsOnReturningToTheMenuAndOnRestart()
    {
        using var s = new Session();
        s.Tap(s.Find("1"));
        Assert.Equal(0, Ads(s));
        s.Run("click back", "wait 0.1");
        // The first return to the menu shows an ad and logs its close event.
        Assert.Equal(1, Ads(s));
        Assert.Contains("AD CLOSED event received.", s.Out);
        s.Tap(s.Find("1"));
        s.Run("click back", "wait 0.1");
        // A second return within 12 seconds shows no ad.
        Assert.Equal(1, Ads(s));
        s.Wait(12);
        s.PlayMap(Session.Map("G0H0G", "G000G"));
        s.Wait(1);
        // Once 12 seconds have passed, the hero dies on a map with no floor and the restart shows
        // the second ad.
        s.Run("click restart", "wait 1");
        Assert.Equal(2, Ads(s));
    }

    [Fact]
    public void AnalyticsRecordTheSessionOpeningPlayingFinishingAndPausing()
    {
        using var s = new Session();
        // Removing "\r" lets the expected text use "\n" whatever the line ending.
        Assert.StartsWith("Flurry: session started (PLACEHOLDER_FLURRY_KEY)\nFlurry: page view", s.Out.Replace("\r", ""));
        Assert.Contains("Flurry: event OpenGame Platform=googlePlay", s.Out);
        s.Tap(s.Find("7"));
        Assert.Contains("Flurry: event PlayLevel_007 restarting=False", s.Out);
        TouchPad pad = GameController.instance.touchPad;
        s.Run($"down 1 {pad.centerX + 100} {pad.centerY}", "wait 11", "up 1");
        // Walking right for 11 s finishes level 7 in the 0:00 to 0:15 bucket.
        Assert.Contains("Flurry: event FinishLevel_007 Diamonds=11-18 Time=0:00-0:15", s.Out);
        s.Take();
        s.Run("pause", "resume");
        // Pause ends the analytics session, and resume starts a new one with its page view.
        Assert.Equal("Flurry: session ended\nFlurry: session started (PLACEHOLDER_FLURRY_KEY)\nFlurry: page view", s.Take().Replace("\r", "").Trim());
    }

    [Fact]
    public void ImmersiveModeIsTurnedOnOnce()
    {
        using var s = new Session();
        s.Tap(s.Find("1"));
        s.Run("click back", "wait 0.1");
        // Entering a level and returning must turn immersive mode on only once.
        Assert.Single(Regex.Matches(s.Out, "immersive full screen on"));
        Assert.True(UnityEngine.Screen.fullScreen);
        // A later copy removes only its component, not the object that holds it.
        Assert.NotNull(s.Find("ImmersiveMode"));
        Assert.Null(s.Find("ImmersiveMode").GetComponent<ImmersiveMode>());
    }

    [Fact]
    public void TheTitleIsInSpanishUnderASpanishSystem()
    {
        // The culture is saved and restored in finally, so later tests run under the original one.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            using (var english = new Session()) Assert.Equal("Levels", english.Find("Title").GetComponent<UnityEngine.UI.Text>().text);
            // ca-ES, Catalan as used in Spain, must still give the Spanish title.
            CultureInfo.CurrentCulture = new CultureInfo("ca-ES");
            using var s = new Session();
            Assert.Equal("Niveles", s.Find("Title").GetComponent<UnityEngine.UI.Text>().text);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void TimeAndDiamondRangesBucketTheFinishEvent()
    {
        // 15 falls in 0:15-0:30, so each range includes its lower bound.
        Assert.Equal("0:15-0:30", global::Util.getTimeRange(15));
        Assert.Equal("4:00-8:00", global::Util.getTimeRange(240));
        // 480 itself already counts as ">480".
        Assert.Equal(">480", global::Util.getTimeRange(480));
    }
}
