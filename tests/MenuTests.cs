using System;
using UnityEngine;
using Xunit;
using static Scene;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The banner ad, the music and the play button, through the Menu scene of the start.
public class MenuTests
{
    [Fact]
    public void The_menu_requests_and_shows_a_smart_banner_at_the_bottom()
    {
        string output = Start("Menu");

        // BannerView's LoadAd and Show print its size and position enum names, so these substrings
        // check what it was built with.
        Assert.Contains("SmartBanner banner at the Bottom requested", output);
        Assert.Contains("SmartBanner banner shown at the Bottom", output);
    }

    [Fact]
    public void Music_plays_its_clips_at_vol_and_the_sound_button_plays_on_the_parents_source()
    {
        string output = Start("Menu", "send Music A1", "send SoundButton A2", "send Music A2");

        // AudioSource.Play prints one line per play, so joining with Environment.NewLine checks
        // three plays in command order, all from the source on the object named Music.
        Assert.Contains("Music plays theme at volume 0.5" + Environment.NewLine + "Music plays click at volume 0.5" + Environment.NewLine + "Music plays click at volume 0.5", output);
    }

    [Fact]
    public void The_play_button_replaces_the_menu_by_the_level()
    {
        string output = Start("Menu", "send PlayButton LoadScene Level", "show");

        // LoadScene destroys every old object through Engine.Clear before building Level, so Find
        // returns null.
        Assert.Null(GameObject.Find("PlayButton"));
        Assert.Contains("Player [Player]", output);
        Assert.DoesNotContain("Music", output);
    }

    [Fact]
    public void A_line_the_start_does_not_know_is_said_and_skipped()
    {
        // Commands after a bad line still run, so the last one shows the scene still works.
        string output = Start("Menu", "fly", "send Nobody A1", "wait x", "send Music A1");

        Assert.Contains("Unknown command: fly", output);
        Assert.Contains("No object named Nobody", output);
        Assert.Contains("Cannot read: wait x", output);
        Assert.Contains("Music plays theme", output);
    }
}
