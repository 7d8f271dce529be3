/*
 * Plays the five tutorial levels through the Game helpers. Each step checks the tutorial box text,
 * the tiles made to blink and where a won or lost tutorial leads. A message only changes after the
 * step it asks for, so each script must follow the taught order exactly. The last test checks the
 * cheat panel shown on the Rescue scene.
 */
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class TutorialTests : GameTest
    {
        /// <summary>
        /// Blinking reads a tile's "targeter" child, which the tutorials switch on for the tiles
        /// the player is asked to fill.
        /// </summary>
        static bool Blinking(string tile) { return Find(tile).transform.Find("targeter").gameObject.activeSelf; }

        [Fact]
        public void Tutorial1TeachesActivatingAlternatingAndMoving()
        {
            Rescue(1);
            Do("wait 0.7");
            Assert.StartsWith("Exert your FREEDOM OF THOUGHT", Text("Text"));
            // Tapped out of order, Agent2 reaches only animator state 1 and is not activated; the
            // text moves on only once Agent1 is activated.
            Do("tap Agent2");
            Assert.Equal(1, Anim("Agent2", "state"));
            Do("tap Agent1", "wait 0.6");
            Assert.StartsWith("Change turns!", Text("Text"));
            Do("tap Agent2", "wait 0.6");
            Assert.StartsWith("Well done!", Text("Text"));
            Assert.True(Blinking("Tile_55") && Blinking("Tile_56"));
            Do("tap Agent1", "tap Tile_52", "wait 2", "tap Agent2", "tap Tile_59", "wait 2");
            Assert.StartsWith("Great! Now move the other agent", Text("Text"));
            // Filling the two blinking tiles wins. level_current stays 1, and Next Tutorial loads
            // a Rescue level named Tutorial 3.
            Do("tap Agent1", "tap Tile_55", "wait 2", "tap Agent2", "tap Tile_56", "wait 2");
            Assert.True(Shown("WonTutorialMenu"));
            Assert.Equal(1, Save.GetInt(Save.Int.level_current, 0));
            Do("click GoToNextTutorial");
            Assert.Equal("Rescue", Engine.sceneName);
            Assert.Equal("Tutorial 3", Text("LevelName"));
        }

        [Fact]
        public void Tutorial2TeachesSurroundingBreakingAndFreeing()
        {
            Rescue(2);
            Do("wait 0.7", "tap Agent1", "wait 0.6");
            Assert.StartsWith("Move all your agents", Text("Text"));
            // The four blinking tiles are the ring the agents must fill around the captive.
            Assert.True(Blinking("Tile_36") && Blinking("Tile_45") && Blinking("Tile_47") && Blinking("Tile_56"));
            Do("tap Agent3", "wait 0.6", "tap Agent1", "tap Tile_26", "wait 2", "tap Agent3", "tap Tile_56", "wait 2");
            Assert.StartsWith("That obstacle is blocking", Text("Text"));
            Do("tap Agent2", "wait 0.6", "tap Agent4", "wait 0.6", "tap Agent2", "tap Tile_39", "wait 1", "tap Agent4", "tap Tile_510", "wait 1");
            Do("tap Agent2", "tap Tile_37", "wait 1");
            Assert.StartsWith("Great! Now tap", Text("Text"));
            // Double-tapping Agent1 and tapping Block1 breaks the obstacle; the block is gone
            // after one second.
            Do("tap Agent1", "tap Agent1", "tap Block1", "wait 1");
            Assert.StartsWith("Now finish positioning", Text("Text"));
            Assert.False(Shown("Block1"));
            // The text stays on its positioning prompt until every ring tile is filled. Then a
            // double tap on any agent and a tap on the slave win.
            Do("tap Agent2", "tap Tile_36", "wait 1", "tap Agent1", "tap Agent1");
            Assert.StartsWith("Now finish positioning", Text("Text"));
            Do("tap Agent4", "tap Agent1", "tap Tile_25", "wait 1", "tap Agent4", "tap Tile_410", "wait 1");
            Do("tap Agent1", "tap Tile_45", "wait 1.5", "tap Agent4", "tap Tile_47", "wait 1.5");
            Assert.StartsWith("Tap <color=aqua>TWICE</color> on any available agent", Text("Text"));
            Do("tap Agent3", "tap Agent3");
            Assert.StartsWith("Now, tap <color=aqua>on the slave</color>", Text("Text"));
            Do("tap Slave1", "wait 1");
            Assert.True(Shown("WonTutorialMenu"));
        }

        [Fact]
        public void Tutorial3TeachesNegotiatingWithAFearfulAgent()
        {
            Rescue(3);
            // Only three seconds after activation Agent1 is already fearful in this tutorial.
            Do("wait 0.7", "tap Agent1", "wait 3");
            Assert.Equal(Agent.State.Fearful, Find("Agent1").GetComponent<Agent>().state);
            Assert.True(Blinking("Tile_11") && Blinking("Tile_33") && Blinking("Tile_13") && Blinking("Tile_31"));
            Do("tap Agent3", "wait 0.6", "tap Agent2", "wait 0.6", "tap Agent3", "tap Tile_53", "wait 1", "tap Agent2", "tap Tile_28", "wait 1");
            Do("tap Agent3", "tap Tile_33", "wait 1.5");
            Assert.StartsWith("Move another agent", Text("Text"));
            Do("tap Agent2", "tap Tile_27", "wait 1");
            Assert.StartsWith("Tap <color=aqua>THREE</color> times", Text("Text"));
            // Three taps on Agent3 then a tap on Agent1 restore its Move power and stop Tile_33
            // blinking. Agent3's maxSeconds is 30, and timer #4 shows 29 one second after Agent4
            // activates.
            Do("tap Agent3", "tap Agent3", "tap Agent3", "tap Agent1");
            Assert.StartsWith("Now you can move the fearful agent", Text("Text"));
            Assert.False(Blinking("Tile_33"));
            Assert.True(Find("Agent1").GetComponent<Agent>().enabledPowers[Agent.Power.Move]);
            Do("tap Agent4", "wait 1");
            Assert.Equal("29", Text("timerText#4"));
            Assert.Equal(30, Find("Agent3").GetComponent<Agent>().maxSeconds);
        }

        [Fact]
        public void Tutorial4IsPausedUntilContinue()
        {
            Rescue(4);
            // While Tutorial4Panel is shown, a tap reaches only animator state 1. After Continue
            // the same tap activates, giving state 2.
            Assert.True(Shown("Tutorial4Panel"));
            Do("tap Agent1");
            Assert.Equal(1, Anim("Agent1", "state"));
            Do("click Continue", "tap Agent1");
            Assert.False(Shown("Tutorial4Panel"));
            Assert.Equal(2, Anim("Agent1", "state"));
        }

        [Fact]
        public void Tutorial5IsPracticeAndItsWinLeadsToLevels()
        {
            // DestroyBlocks from the cheat panel clears the blocks first. The practice win's Next
            // Tutorial button leads to the Levels scene, not another tutorial.
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            Rescue(5);
            Do("wait 0.7");
            Assert.Equal("Practice what you just learned!", Text("Text"));
            Do("tap TutorialBox", "click DestroyBlocks", "wait 1");
            Do("tap Agent1", "wait 0.6", "tap Agent2", "wait 0.6", "tap Agent3", "wait 0.6", "tap Agent4", "wait 0.6");
            Do("tap Agent3", "tap Tile_46", "wait 1", "tap Agent2", "tap Tile_44", "wait 1", "tap Agent1", "tap Tile_25", "wait 1");
            Do("tap Agent4", "tap Tile_59", "wait 1", "tap Agent1", "tap Tile_35", "wait 1", "tap Agent4", "tap Tile_55", "wait 1.5");
            Do("tap Agent3", "tap Agent3", "tap Slave1", "wait 1");
            Assert.True(Shown("WonTutorialMenu"));
            Do("click GoToNextTutorial");
            Assert.Equal("Levels", Engine.sceneName);
        }

        [Fact]
        public void TappingTheBoxHidesItBehindTheRecoveryButton()
        {
            Rescue(1);
            // Tapping the box hides it and shows TutorialBot, and tapping TutorialBot brings the
            // box back.
            Do("wait 0.7", "tap TutorialBox");
            Assert.False(Shown("TutorialBox"));
            Assert.True(Shown("TutorialBot"));
            Do("tap TutorialBot");
            Assert.True(Shown("TutorialBox"));
            Assert.False(Shown("TutorialBot"));
        }

        [Fact]
        public void LosingATutorialReturnsToLevelsWithTutorialsOpen()
        {
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            Save.SetInt(Save.Int.level_current, 5);
            Rescue(3);
            // A 93-second wait lets the timers run until the tutorial is lost, which goes straight
            // to the Levels scene with TutorialsMenu shown.
            Do("wait 0.7", "tap Agent1", "wait 93");
            Assert.Equal("Levels", Engine.sceneName);
            Assert.True(Shown("TutorialsMenu"));
        }

        [Fact]
        public void CheatPanelShowsAndWritesProgressAndBreaksBlocks()
        {
            // The panel shows num_infographics as saved and level_current less 5, so 12 shows as
            // 7. CambiaLevel 3 writes 8. DestroyBlocks empties block tiles at once, and the Block
            // objects are gone after one second.
            Save.SetInt(Save.Int.num_infographics, 4);
            Save.SetInt(Save.Int.level_current, 12);
            Rescue(11);
            Assert.Equal("4", Find("NumInfo").GetComponent<UnityEngine.UI.InputField>().text);
            Assert.Equal("7", Find("Level").GetComponent<UnityEngine.UI.InputField>().text);
            Do("send Cheat CambiaNumInfographics 7", "send Cheat CambiaLevel 3");
            Assert.Equal(7, Save.GetInt(Save.Int.num_infographics, 0));
            Assert.Equal(8, Save.GetInt(Save.Int.level_current, 0));
            Do("click DestroyBlocks");
            Assert.Equal(TileContent.Type.Empty, Controller.instance.GetTileContent(new TilePosition(7, 2)).type);
            Do("wait 1");
            Assert.Empty(Object.FindObjectsOfType<Block>());
        }
    }
}
