/*
 * Exercises the Home scene on fresh prefs. Continue and the music follow saved progress and the
 * sound flag, and the show-credits parameter opens credits at start. New Game asks for
 * confirmation only when progress exists and then resets it. Each menu button leads to its scene,
 * a printed URL or a quit request.
 */
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class HomeTests : GameTest
    {
        [Fact]
        public void StartWithoutProgressDisablesContinueAndPlaysMusic()
        {
            Start("Home");
            // Fresh prefs hold no progress, so Continue is disabled; Describe output is compared
            // exactly, leading space included.
            Assert.Equal(" button disabled", Describe("Continue"));
            Assert.Equal(" playing home-music", Describe("Music"));
            Assert.False(Shown("CreditsMenu"));
        }

        [Fact]
        public void StartWithSoundOffShowsOffSpriteAndNoMusic()
        {
            Save.SetBool("sound", false);
            Start("Home");
            // With sound off the Music object describes as empty, because nothing plays.
            Assert.Equal("", Describe("Music"));
            Do("click Config");
            Assert.Contains("sprite sound-off", Describe("Sound"));
        }

        [Fact]
        public void StartWithShowCreditsOpensCredits()
        {
            Scenes.setParam("show-credits", "1");
            Start("Home");
            Assert.True(Shown("CreditsMenu"));
        }

        [Fact]
        public void NewGameWithProgressAsksThenResetsEveryKeyAndLoadsIntro()
        {
            // Every progress key is given a non-default value so that the reset can be checked key
            // by key.
            Save.SetInt(Save.Int.level_current, 9);
            Save.SetString(Save.Str.liberated, "0,1,2,3,4");
            Save.SetString(Save.Str.articles_read, "1");
            Save.SetString(Save.Str.attempts, "6:1");
            Save.SetInt(Save.Int.special_replays, 2);
            Save.SetInt(Save.Int.special_liberates, 3);
            Save.SetInt(Save.Int.questions_last, 4);
            Save.SetInt(Save.Int.num_infographics, 4);
            Save.SetInt(Save.Int.agents_lost, 1);
            Save.SetBool(Save.Bools.rock_intro, true);
            Save.SetBool(Save.Bools.city_intro, true);
            Start("Home");
            Do("click NewGame");
            Assert.True(Shown("NewGamePanel"));
            Assert.Equal("Home", Engine.sceneName);
            Do("click Yes");
            Assert.Equal("Intro", Engine.sceneName);
            // liberated goes back to 0,1,2,3 rather than empty; the ints read 0 instead of the -1
            // default, so they are written as zero, not removed.
            Assert.Equal("0,1,2,3", Save.GetString(Save.Str.liberated, null));
            Assert.Equal("", Save.GetString(Save.Str.articles_read, null));
            Assert.Equal("", Save.GetString(Save.Str.attempts, null));
            foreach (Save.Int key in new[] { Save.Int.special_replays, Save.Int.special_liberates, Save.Int.questions_last, Save.Int.level_current, Save.Int.num_infographics, Save.Int.agents_lost })
            {
                Assert.Equal(0, Save.GetInt(key, -1));
            }
            // ice_intro and forest_intro were never seeded, yet they read false against a true
            // default, so New Game writes all four flags.
            foreach (Save.Bools flag in new[] { Save.Bools.rock_intro, Save.Bools.ice_intro, Save.Bools.forest_intro, Save.Bools.city_intro })
            {
                Assert.False(Save.GetBool(flag, true));
            }
        }

        [Fact]
        public void NewGameWithoutProgressLoadsIntroAtOnce()
        {
            Start("Home");
            Do("click NewGame");
            Assert.Equal("Intro", Engine.sceneName);
        }

        [Fact]
        public void ContinueLoadsLevels()
        {
            Save.SetInt(Save.Int.level_current, 7);
            // Saved progress enables Continue; 0,1,2,3 is the same list New Game writes.
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            Start("Home");
            Do("click Continue");
            Assert.Equal("Levels", Engine.sceneName);
        }

        [Fact]
        public void SoundSwitchesBothWays()
        {
            Start("Home");
            Do("click Config", "click Sound");
            // One click changes the saved flag, the button sprite and the music together, and a
            // second click restores all three.
            Assert.False(Save.GetBool("sound", true));
            Assert.Contains("sprite sound-off", Describe("Sound"));
            Assert.Equal("", Describe("Music"));
            Do("click Sound");
            Assert.True(Save.GetBool("sound", false));
            Assert.Contains("sprite sound-on", Describe("Sound"));
            Assert.Equal(" playing home-music", Describe("Music"));
            Do("click Close");
            Assert.False(Shown("ConfigPanel"));
            Assert.True(Shown("NewGame"));
        }

        [Fact]
        public void CreditsLinksOpenTheirAddresses()
        {
            Start("Home");
            Do("click Config", "click Credits");
            // Each link button prints one open URL line, captured from standard output in click
            // order.
            string output = Output("click OpenFFLink", "click OpenShockLink", "click OpenTortelixLink", "click OpenFreinLink", "click OpenFreedomAgentsLink", "click OpenEmailLink");
            Assert.Equal("open URL https://foundation.example/\nopen URL https://www.studio.example\nopen URL http://www.design.example\nopen URL http://liberty.example/\nopen URL http://game.example/\nopen URL mailto:contact@foundation.example\n", output.Replace("\r", ""));
            Do("click Close");
            Assert.False(Shown("CreditsMenu"));
            // Closing credits returns to the config panel rather than to the main buttons.
            Assert.True(Shown("ConfigPanel"));
        }

        [Fact]
        public void AwardsFromHomeLoadsAwardsAndBackReturnsHome()
        {
            Start("Home");
            Do("click Awards");
            Assert.Equal("Awards", Engine.sceneName);
            Do("click Back");
            Assert.Equal("Home", Engine.sceneName);
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            Start("Home");
            Do("click Exit");
            // Quitting is observed only through the quitRequested flag.
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void LoadingLoadsTheNamedScene()
        {
            Scenes.setParam("load-scene", "Home");
            Start("Loading");
            // The scene is checked after a 0.1 second wait, not right after Loading starts.
            Do("wait 0.1");
            Assert.Equal("Home", Engine.sceneName);
        }
    }
}
