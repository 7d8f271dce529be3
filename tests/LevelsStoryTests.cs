/*
 * Covers the Levels map, the Intro and Story sequences and both endings. The Levels helper seeds
 * level_current and liberated before starting the map. That progress decides which level buttons
 * are enabled, where the map starts and whether the tutorials menu opens. Sequence tests advance
 * time with wait commands whose durations add up, checking which images and texts are shown at
 * each total. Starting a level is checked through the scene parameters left for Loading and
 * Rescue, and through the level name Rescue shows.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class LevelsStoryTests : GameTest
    {
        static void Levels(int levelCurrent, string liberated = "0,1,2,3")
        {
            Save.SetInt(Save.Int.level_current, levelCurrent);
            Save.SetString(Save.Str.liberated, liberated);
            Start("Levels");
        }

        [Fact]
        public void IntroPlaysItsSequencesThenLoadsLevels()
        {
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            Start("Intro");
            Do("wait 0.5");
            Assert.Contains("alpha", Describe("Fade"));
            Do("wait 4");
            string typed = Text("Text");
            // Partway through, the caption is a non-empty proper prefix of the full sentence, so
            // it is typed out over time.
            Assert.True(typed.Length > 0 && typed.Length < 24 && "Placeholder caption one.".StartsWith(typed), typed);
            Do("wait 4.5");
            Assert.Equal("Placeholder caption one.", Text("Text"));
            Assert.True(Shown("Seq1"));
            Assert.False(Shown("Seq2"));
            Do("wait 1.5");
            // Seq1 gives way to Seq2 between 9 and 10.5 seconds of total waiting.
            Assert.False(Shown("Seq1"));
            Assert.True(Shown("Seq2"));
            Do("wait 10.5");
            Assert.True(Shown("Seq3"));
            Assert.False(Shown("Panel2"));
            Do("wait 10");
            // The waits add up: Seq3 is shown at 21 seconds and Levels is loaded by 31.
            Assert.Equal("Levels", Engine.sceneName);
        }

        [Fact]
        public void ArrivalLocksLevelsShowsCountersAndOpensTutorialsUntilTheyAreDone()
        {
            Save.SetInt(Save.Int.special_liberates, 3);
            Save.SetInt(Save.Int.special_replays, 4);
            Levels(2, "0,1,2,3,4,7,99");
            Assert.False(Enabled("Level6"));
            Assert.Equal("2", Text("Agents"));
            Assert.Equal("3", Text("Liberates"));
            Assert.Equal("4", Text("Replays"));
            // Progress below 5 is still in the tutorials, so the tutorial menu opens by itself,
            // with Skip and no Back.
            Assert.True(Shown("TutorialsMenu"));
            Assert.False(Shown("Back"));
            Assert.True(Shown("Skip"));
        }

        [Fact]
        public void ArrivalPastTheTutorialsStartsEastAndReopensTutorialsOnRequest()
        {
            Scenes.setParam("open-tutorials", "1");
            Levels(15);
            // At level_current 15, Level16 is the last enabled button, and the map starts at the
            // east position -930 that GoEast also sets.
            Assert.True(Enabled("Level16"));
            Assert.False(Enabled("Level17"));
            Assert.Equal(-930f, Find("Map").transform.localPosition.x);
            // Past the tutorials the menu opens only because of open-tutorials, and then it offers
            // Back instead of Skip.
            Assert.True(Shown("TutorialsMenu"));
            Assert.True(Shown("Back"));
            Assert.False(Shown("Skip"));
        }

        [Fact]
        public void PreviewShowsTheLevelAndKeepsHelpersInRange()
        {
            Levels(11, "0,1,2,3,4,5");
            Do("click Level11");
            // Button numbers and displayed numbers differ: button Level11 presents Level 6.
            Assert.Equal("Level 6", Text("LevelNumber"));
            Assert.Equal("Icebay", Text("Name"));
            Assert.StartsWith("You have to enter in a row", Text("Desc"));
            Assert.Equal("Slaves to liberate: 2", Text("Saveable"));
            Assert.Contains("sprite area-2", Describe("PrepareMenu"));
            Do("click PrepareAddOne", "click PrepareAddOne", "click PrepareAddOne");
            // Three adds stop at 2 and three removals stop at 0, so the helper count stays within
            // its range.
            Assert.Equal("2", Text("NumPrepareAgents"));
            Do("click PrepareMinusOne", "click PrepareMinusOne", "click PrepareMinusOne");
            Assert.Equal("0", Text("NumPrepareAgents"));
        }

        [Fact]
        public void FirstStartOfAnAreaPlaysItsStoryLaterStartsGoToRescue()
        {
            Levels(11, "0,1,2,3,5,6");
            Do("click Level11", "click GoToRescue");
            // ice_intro was unset, so the first start plays story sequence 2 and sets the flag.
            Assert.Equal("Story", Engine.sceneName);
            Assert.Equal("2", Scenes.getParam("story_sequence"));
            Assert.True(Save.GetBool(Save.Bools.ice_intro, false));
            Start("Levels");
            // With the flag saved, the same level now loads Rescue through Loading, and the one
            // added helper is passed as extra_agents 5.
            Do("click Level11", "click PrepareAddOne", "click GoToRescue");
            Assert.Equal("Rescue", Scenes.getParam("load-scene"));
            Assert.Equal("5", Scenes.getParam("extra_agents"));
            Assert.Equal("Rescue", Engine.sceneName);
            Assert.Equal("Icebay", Text("LevelName"));
        }

        [Fact]
        public void TutorialPanelsPlayTheirLevelOrTheCharacters()
        {
            Levels(0);
            Do("click Tutorial3");
            Assert.True(Shown("TutorialPanel3"));
            Assert.False(Shown("TutorialsMenu"));
            // BackTwo closes the tutorial panel without reopening the tutorial menus.
            Do("click BackTwo");
            Assert.False(Shown("PrepareTutorialsMenu"));
            Assert.False(Shown("TutorialsMenu"));
            Do("click OpenTutorials", "click Characters");
            Assert.True(Shown("TutorialPanel6"));
            Do("click Play");
            Assert.True(Shown("CharactersMenu"));
            // Tutorial2 plays level 2 directly, with empty extra_agents.
            Do("click CloseMenu", "click CloseMenu", "click Tutorial2", "click Play");
            Assert.Equal("Rescue", Engine.sceneName);
            Assert.Equal("2", Scenes.getParam("level_number"));
            Assert.Equal("", Scenes.getParam("extra_agents"));
        }

        [Fact]
        public void SkipRaisesProgressToTheEndOfTheTutorials()
        {
            Levels(2);
            Do("click Skip");
            // Skip raises level_current to 5, the first value past the tutorials, and Levels shows
            // again without the tutorial menu.
            Assert.Equal(5, Save.GetInt(Save.Int.level_current, 0));
            Assert.Equal("Levels", Engine.sceneName);
            Assert.False(Shown("TutorialsMenu"));
        }

        [Fact]
        public void MapMenusAndStatsText()
        {
            Levels(8);
            Do("click GoWest");
            // GoWest and GoEast set fixed map positions, 921 and -930.
            Assert.Equal(921f, Find("Map").transform.localPosition.x);
            Do("click GoEast");
            Assert.Equal(-930f, Find("Map").transform.localPosition.x);
            Do("click OpenAgents", "click Candidate1");
            Assert.Equal(Color.white, Find("Candidate1").GetComponent<Image>().color);
            Assert.Equal(new Color(0, 0, 0), Find("Name").GetComponent<Text>().color);
            Do("click Candidate1");
            // A second click on the candidate turns its image from white back to black.
            Assert.Equal(new Color(0, 0, 0), Find("Candidate1").GetComponent<Image>().color);
            Do("click CloseMenu", "send Levels StatsPanelText Well done");
            Assert.Equal("Well done", Text("text"));
            Do("wait 2.2");
            // The stats text starts shrinking by 2.2 seconds and is gone by 2.7.
            Assert.True(Find("StatsText").transform.localScale.x < 1);
            Do("wait 0.5");
            Assert.False(Shown("StatsText"));
            Do("send Level7 Hover", "wait 0.5");
            Assert.True(Find("Level7").transform.localScale.x > 1.05f);
            Do("send Level7 Out");
            // Out restores scale 1 at once, while Hover grows it over time.
            Assert.Equal(1f, Find("Level7").transform.localScale.x);
            Do("send Levels SetNivelHasta 3");
            // SetNivelHasta with a value below the saved 8 leaves progress unchanged.
            Assert.Equal(8, Save.GetInt(Save.Int.level_current, 0));
            Do("click GoToArticles");
            Assert.Equal("Articles", Engine.sceneName);
            Do("wait 0.2", "click GoToLevels", "click GoToAwards");
            Assert.Equal("Awards", Engine.sceneName);
            Do("click Back", "click GoToHome");
            Assert.Equal("Home", Engine.sceneName);
        }

        [Fact]
        public void StorySequencePlaysItsImagesAndTextsThenTheLevel()
        {
            Scenes.setParam("story_sequence", "2");
            Scenes.setParam("level_number", "11");
            Start("Story");
            Do("wait 2.5");
            Assert.True(Shown("seq2Imagea"));
            Do("wait 5");
            Assert.Contains("freed citizens in Rock City", Text("Text"));
            Do("wait 10");
            Assert.True(Shown("seq2Imageb"));
            Assert.False(Shown("seq2Imagea"));
            Do("wait 15");
            // The waits add up: the second image replaces the first by 17.5 seconds, and Rescue is
            // loaded by 32.5.
            Assert.Equal("Rescue", Engine.sceneName);
            // Level 11 is Icebay both here and in the map preview.
            Assert.Equal("Icebay", Text("LevelName"));
        }

        [Fact]
        public void StorySkipGoesToTheLevelAtOnce()
        {
            Scenes.setParam("story_sequence", "1");
            Scenes.setParam("level_number", "6");
            Start("Story");
            Do("click Skip");
            Assert.Equal("Rescue", Engine.sceneName);
            // Skip loads level 6 right away, without the rest of the sequence.
            Assert.Equal("Rockwell", Text("LevelName"));
        }

        [Fact]
        public void BadEndingPlaysWhenAgentsWereLostThenCreditsGoHome()
        {
            // agents_lost 2 leads to the bad ending; the next test uses 1 for the good one.
            Save.SetInt(Save.Int.agents_lost, 2);
            Scenes.setParam("story_sequence", "5");
            Start("Story");
            // The ending sequence offers no Skip.
            Assert.False(Shown("Skip"));
            Do("wait 5");
            Assert.True(Shown("badEnd1"));
            Assert.StartsWith("Today Orwellia", Text("Text"));
            Do("wait 30");
            Assert.True(Shown("Credits"));
            Do("click Credits", "wait 0.1");
            Assert.Equal("Home", Engine.sceneName);
            // Credits loads Home with its credits menu already open.
            Assert.True(Shown("CreditsMenu"));
        }

        [Fact]
        public void GoodEndingPlaysBothImagesThenShowsCredits()
        {
            Save.SetInt(Save.Int.agents_lost, 1);
            Scenes.setParam("story_sequence", "5");
            Start("Story");
            Do("wait 5");
            Assert.True(Shown("goodEnd1"));
            Do("wait 20");
            Assert.True(Shown("goodEnd2"));
            Assert.False(Shown("Credits"));
            Do("wait 30");
            // The good ending runs longer: Credits appear by 55 seconds, against 35 for the bad
            // ending.
            Assert.True(Shown("Credits"));
        }
    }
}
