/*
 * Drives the Rescue scene through the shared Game helpers. Each test seeds saved progress with
 * Save, loads a level with Rescue and replays scripted taps, clicks and waits through Do. It then
 * reads scene objects, animator parameters and saved values back to check the rules. Tile names,
 * agent names and wait lengths are tied to particular levels, so a layout change can break a
 * script here even when no rule changed. WinLevel6 is reused by three tests. One test temporarily
 * rewrites the shared static level map and restores it in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class RescueTests : GameTest
    {
        /// <summary>
        /// At reads what the live Controller records for a tile. Tests can then check board state
        /// separately from where the GameObjects are drawn.
        /// </summary>
        static TileContent.Type At(int c, int r) { return Controller.instance.GetTileContent(new TilePosition(c, r)).type; }
        /// <summary>
        /// Marked reports whether a tile's "marker" child is active; the movement tests read it to
        /// see which tiles are offered as destinations.
        /// </summary>
        static bool Marked(string tile) { return Find(tile).transform.Find("marker").gameObject.activeSelf; }

        /// <summary>Level 6: the four agents surround the captive at column 6, row 3, then free it.</summary>
        static readonly string[] WinLevel6 =
        {
            "tap Agent1", "wait 0.6", "tap Agent2", "wait 0.6", "tap Agent3", "wait 0.6", "tap Agent4", "wait 0.6",
            "tap Agent1", "tap Tile_26", "wait 1.5", "tap Agent4", "tap Tile_49", "wait 1", "tap Agent3", "tap Tile_39", "wait 1",
            "tap Agent4", "tap Tile_46", "wait 1.5", "tap Agent2", "tap Tile_33", "wait 1", "tap Agent3", "tap Tile_37", "wait 1",
            "tap Agent2", "tap Tile_35", "wait 1", "tap Agent3", "tap Agent3", "tap Slave1", "wait 1",
        };

        [Fact]
        public void BoardHoldsTilesPiecesAndTheLevelsArt()
        {
            // The "4,5" argument brings two extra agents. That is why the passive count below is
            // the level's agents plus 2, and why the extras are the agents with personIndex 4 and
            // up.
            Rescue(16, "4,5");
            Assert.Equal(60, Find("TileSet").transform.childCount);
            Assert.True(Shown("Tile_110") && Shown("Tile_61"));
            LevelInfo level = RescueLevels.Get(16);
            // Captives are Agent components too, in the Slave state, so agent counts must filter
            // by state rather than count objects.
            Assert.Equal(level.agents.Count + 2, Object.FindObjectsOfType<Agent>().Count(a => a.state == Agent.State.Passive));
            Assert.Equal(level.objects.Values.Count(o => o.type == TileContent.Type.Slave), Object.FindObjectsOfType<Agent>().Count(a => a.state == Agent.State.Slave));
            Assert.Equal(level.objects.Values.Count(o => o.type == TileContent.Type.Block), Object.FindObjectsOfType<Block>().Length);
            // Each extra must land on a tile the level does not already use for an agent or an
            // object, and the controller must record Agent content there.
            foreach (Agent extra in Object.FindObjectsOfType<Agent>().Where(a => a.personIndex >= 4 && a.state == Agent.State.Passive))
            {
                Assert.DoesNotContain(level.agents.Keys.Concat(level.objects.Keys), p => p.GetKey() == extra.tilePosition.GetKey());
                Assert.Equal(TileContent.Type.Agent, At(extra.tilePosition.c, extra.tilePosition.r));
            }
            // Index 16 is labelled LEVEL 11, so the shown number is not the index passed to
            // Rescue; the cheat panel test in the tutorial tests sees the same gap of 5.
            Assert.Equal("LEVEL 11", Text("LevelNum"));
            Assert.Equal("Forestwood", Text("LevelName"));
            Assert.Contains("sprite background-3", Describe("Background"));
            Assert.True(Shown("Leaves") && !Shown("Snow"));
            Assert.True(Shown("TimeExtender"));

            Fresh();
            // Thirty extras on level 6 stress placement. Thirty-five distinct tile keys across
            // every Agent, captives included, means no two of them share a tile.
            Rescue(6, string.Join(",", Enumerable.Range(4, 30)));
            List<string> tiles = Object.FindObjectsOfType<Agent>().Select(a => a.tilePosition.GetKey()).ToList();
            Assert.Equal(35, tiles.Distinct().Count());
            Fresh();
            Rescue(11);
            Assert.True(Shown("Snow") && !Shown("Leaves"));
            Fresh();
            Rescue(3);
            // Level 3 shows none of the three special buttons.
            Assert.False(Shown("TimeExtender") || Shown("SpecialReplay") || Shown("SpecialLiberate"));
        }

        [Fact]
        public void ActivatingStartsTheTimerAndTurnsAlternate()
        {
            Rescue(6);
            Do("tap Agent1");
            // Animator state 2 is an activated agent; the tutorial tests read 1 for a tap that
            // does not activate.
            Assert.Equal(2, Anim("Agent1", "state"));
            Do("wait 1");
            // One second after activation the timer reads 14, and the acting agent is unpickable.
            // A second tap on Agent1 therefore offers no moves until another agent has taken a
            // turn.
            Assert.Equal("14", Text("timerText"));
            Assert.Equal(true, Anim("Agent1", "unpickable"));
            Do("tap Agent1");
            Assert.False(Marked("Tile_21"));
            // Activating Agent2 hands the turn over, so Agent1 becomes pickable and Agent2
            // unpickable.
            Do("tap Agent2", "wait 0.6");
            Assert.Equal(false, Anim("Agent1", "unpickable"));
            Assert.Equal(true, Anim("Agent2", "unpickable"));
        }

        [Fact]
        public void MovingMarksTheLinesWalksAndCancels()
        {
            Rescue(6);
            // Agent1 can only be picked after Agent2's activation, because activating makes it
            // unpickable. The marked tiles are the destinations the test expects, and Tile_33 is
            // not among them.
            Do("tap Agent1", "wait 0.6", "tap Agent2", "wait 0.6", "tap Agent1");
            Assert.True(Marked("Tile_21") && Marked("Tile_210") && Marked("Tile_12") && Marked("Tile_62"));
            Assert.False(Marked("Tile_33"));
            // The 1.5-second wait lets the walk finish. Both the controller's tile contents and
            // the transform are checked, since a move must update both.
            Do("tap Tile_25", "wait 1.5");
            Assert.False(Marked("Tile_21"));
            Assert.Equal(TileContent.Type.Empty, At(2, 2));
            Assert.Equal(TileContent.Type.Agent, At(5, 2));
            Assert.Equal(6.4f, Find("Agent1").transform.localPosition.x, 1);
            Do("tap Agent2");
            Assert.True(Marked("Tile_52"));
            // Agent2's move clears its own marks the same way.
            Do("tap Tile_11", "wait 1");
            Assert.False(Marked("Tile_52"));
            Assert.Equal(TileContent.Type.Agent, At(3, 5));
            Assert.Equal(TileContent.Type.Empty, At(1, 1));
        }

        [Fact]
        public void AssociationBreaksABlockAtTheSquaresCorner()
        {
            Rescue(11);
            // Double-tapping the agent on its turn starts an association. Agent1 then shows its
            // linkRU link, and only Block1 and Block2 become targets while Block3 does not.
            Do("tap Agent1", "wait 0.6", "tap Agent2", "wait 0.6", "tap Agent1", "tap Agent1");
            Assert.True(Find("Agent1").transform.Find("linkRU").gameObject.activeSelf);
            Assert.True(Find("Block1").GetComponent<Block>().IsTarget && Find("Block2").GetComponent<Block>().IsTarget);
            Assert.False(Find("Block3").GetComponent<Block>().IsTarget);
            // Tapping a target block frees its tile in the controller at once, while the
            // GameObject disappears only after the destroy trigger plays, hence the one-second
            // wait. Block2 stays shown, so one tap breaks one block.
            Do("tap Block1");
            Assert.Equal("trigger", Anim("Block1", "destroy"));
            Assert.Equal(TileContent.Type.Empty, At(1, 5));
            Do("wait 1");
            Assert.False(Shown("Block1"));
            Assert.True(Shown("Block2"));
        }

        [Fact]
        public void AssociationAroundACaptiveFreesItAndWins()
        {
            // Progress starts at level_current 5 with liberated 0 to 3. The win must append index
            // 4, raise level_current to 6 and bring num_infographics to 1, whose art is shown as
            // the reward.
            Save.SetInt(Save.Int.level_current, 5);
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            Rescue(6);
            Do(WinLevel6);
            // Animator state 4 is the freed captive.
            Assert.Equal(4, Anim("Slave1", "state"));
            Assert.True(Shown("WinMenu"));
            Assert.Equal("1", Text("Liberated"));
            Assert.Contains("sprite infographic-1", Describe("Reward"));
            Assert.Equal(6, Save.GetInt(Save.Int.level_current, 0));
            Assert.Equal("0,1,2,3,4", Save.GetString(Save.Str.liberated, ""));
            Assert.Equal(1, Save.GetInt(Save.Int.num_infographics, 0));
            // The award button opens the Awards scene with the large version of the same
            // infographic.
            Do("click GotoAwardsOne");
            Assert.Equal("Awards", Engine.sceneName);
            Assert.Contains("sprite infographic-big-1", Describe("Image"));
        }

        [Fact]
        public void WinningAgainNeverLowersTheSavedLevel()
        {
            // Saved progress is already past level 6, so the win must keep level 9 and leave the
            // liberated list as it was.
            Save.SetInt(Save.Int.level_current, 9);
            Save.SetString(Save.Str.liberated, "0,1,2,3,4");
            Rescue(6);
            Do(WinLevel6);
            Assert.Equal(9, Save.GetInt(Save.Int.level_current, 0));
            Assert.Equal("0,1,2,3,4", Save.GetString(Save.Str.liberated, ""));
        }

        [Fact]
        public void WinningTheLastLevelPlaysTheEnding()
        {
            // levelMap is shared static data. The last entry gets level 6's agents and objects so
            // that WinLevel6 can solve it. The finally block restores the entry even if a step
            // throws, so later tests see the real level.
            LevelInfo last = RescueLevels.levelMap[25], six = RescueLevels.Get(6);
            RescueLevels.levelMap[25] = new LevelInfo(25, last.name, last.text, six.agents, six.objects, 15, 20, 4);
            try
            {
                Rescue(25);
                Do(WinLevel6);
            }
            finally { RescueLevels.levelMap[25] = last; }
            // Winning index 25 ends in the Story scene with story_sequence 5, and num_infographics
            // becomes 20.
            Assert.Equal("Story", Engine.sceneName);
            Assert.Equal("5", Scenes.getParam("story_sequence"));
            Assert.Equal(20, Save.GetInt(Save.Int.num_infographics, 0));
        }

        [Fact]
        public void NegotiatingGivesAFearfulNeighbourAPowerBack()
        {
            Rescue(11);
            // After 7.3 seconds Agent1 is fearful while Agent2 is still active. Three taps on
            // Agent2 make the fearful agent a target. Tapping it then restores Move only, not
            // Action.
            Do("tap Agent1", "wait 0.6", "tap Agent2", "wait 0.6", "tap Agent3", "wait 7.3");
            Agent fearful = Find("Agent1").GetComponent<Agent>();
            Assert.Equal(Agent.State.Fearful, fearful.state);
            Assert.Equal(Agent.State.Active, Find("Agent2").GetComponent<Agent>().state);
            Do("tap Agent2", "tap Agent2", "tap Agent2");
            Assert.True(fearful.IsTarget);
            Do("tap Agent1", "wait 0.5");
            Assert.True(fearful.enabledPowers[Agent.Power.Move]);
            Assert.False(fearful.enabledPowers[Agent.Power.Action]);
            Assert.Equal(new[] { "15", "7" }, new[] { "timerText#1", "timerText#2" }.Select(Text));
        }

        [Fact]
        public void TimersTurnAgentsFearfulThenEnslavedAndLoseTheLevel()
        {
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            Rescue(6);
            // A 15.7-second wait runs out Agent1's timer. The agent turns fearful, shows animator
            // state 3 and loses all three powers. The lose menu only appears 20.5 seconds later,
            // once the agent is enslaved.
            Do("tap Agent1", "wait 15.7");
            Agent agent = Find("Agent1").GetComponent<Agent>();
            Assert.Equal(Agent.State.Fearful, agent.state);
            Assert.Equal(3, Anim("Agent1", "state"));
            Assert.False(agent.enabledPowers[Agent.Power.Move] || agent.enabledPowers[Agent.Power.Action] || agent.enabledPowers[Agent.Power.Transfer]);
            Assert.False(Shown("LoseMenu"));
            Do("wait 20.5");
            Assert.Equal(Agent.State.Slave, agent.state);
            Assert.True(Shown("LoseMenu"));
        }

        [Fact]
        public void LosingSavesAttemptsAndTakesBackTheExtraAgents()
        {
            Save.SetString(Save.Str.liberated, "0,1,2,3,4,5");
            Save.SetInt(Save.Int.agents_lost, 1);
            // Extra agent 5 joins this attempt. Attempts are saved as level:count, so "6:1" is one
            // lost attempt on level 6. On the loss, 5 leaves the liberated list and agents_lost
            // goes from 1 to 2. Leaving for Levels trims the list again, to "2,3".
            Rescue(6, "5");
            Do("tap Agent1#1", "wait 0.6", "tap Agent2", "wait 37");
            Assert.True(Shown("LoseMenu"));
            Assert.Equal("6:1", Save.GetString(Save.Str.attempts, ""));
            Assert.Equal("Retry 1", Text("Text#1"));
            Assert.Equal("Replay 0", Text("Text#2"));
            Assert.Equal("0,1,2,3,4", Save.GetString(Save.Str.liberated, ""));
            Assert.Equal(2, Save.GetInt(Save.Int.agents_lost, 0));
            Do("click ToLevels");
            Assert.Equal("2,3", Save.GetString(Save.Str.liberated, ""));
            Assert.Equal("Levels", Engine.sceneName);
        }

        [Fact]
        public void LosingWithNoRetriesLeavesOnlyGameOverWhichWipesProgress()
        {
            // With one loss on level 6 already saved, this loss leaves no retry. Retry is disabled
            // and ToLevels hidden, so Game Over is the only exit. Game Over resets level_current
            // from 9 to 5, keeps only the first four liberated indexes and zeroes special replays.
            Save.SetString(Save.Str.liberated, "0,1,2,3,4");
            Save.SetString(Save.Str.attempts, "6:1");
            Save.SetInt(Save.Int.special_replays, 1);
            Save.SetInt(Save.Int.level_current, 9);
            Rescue(6);
            Do("tap Agent1", "wait 37");
            Assert.False(Enabled("Retry"));
            Assert.False(Shown("ToLevels"));
            Assert.Equal("Replay 1", Text("Text#2"));
            Do("click ToGameOver");
            Assert.True(Shown("GameOverMenu"));
            Assert.Equal(5, Save.GetInt(Save.Int.level_current, 0));
            Assert.Equal("0,1,2,3", Save.GetString(Save.Str.liberated, ""));
            Assert.Equal(0, Save.GetInt(Save.Int.special_replays, -1));
        }

        [Fact]
        public void PauseStopsTimersUntilResume()
        {
            Rescue(6);
            // The pause menu shows the area-1 art for level 6. The timer text must not change
            // during the three paused seconds, and must change within two seconds after Resume.
            Do("tap Agent1", "wait 2", "click Pause");
            Assert.Contains("sprite area-1", Describe("LevelType"));
            string before = Text("timerText");
            Do("wait 3");
            Assert.Equal(before, Text("timerText"));
            Do("click Resume", "wait 2");
            Assert.False(Shown("PauseMenu"));
            Assert.NotEqual(before, Text("timerText"));
        }

        [Fact]
        public void TimeExtenderAsksTheNextQuestionAndAddsTenSeconds()
        {
            // Question numbers follow questions_last, so 3 makes the extender ask question 4 and
            // save 4. Option #2 is the right answer, as Questions.Answer(4, 2) confirms in the
            // rules tests. The extender is disabled before any agent is active and after one use.
            // A timer above 15 shows time was added after 1.6 seconds had run. A second
            // DoExtendTime only shows the once-per-game message.
            Save.SetInt(Save.Int.questions_last, 3);
            Rescue(6);
            Assert.False(Enabled("TimeExtender"));
            Do("tap Agent1", "wait 1.6", "click TimeExtender");
            Assert.StartsWith("The only limitation of liberty", Text("Question"));
            Assert.Equal(4, Save.GetInt(Save.Int.questions_last, 0));
            Assert.Equal(3, Find("Options").transform.childCount);
            Do("click QuestionOption(Clone)#2");
            Assert.True(Shown("Right"));
            Assert.False(Enabled("TimeExtender"));
            Do("click ContinueAfterLostReplay");
            Assert.False(Shown("QuestionPanel") || Shown("QuestionMenu"));
            Assert.True(int.Parse(Text("timerText")) > 15);
            Do("send Controller DoExtendTime");
            Assert.Equal("You can only use your time extender once in a game!", Text("Desc"));
        }

        [Fact]
        public void WrongAnswerShowsWrong()
        {
            Rescue(6);
            // Picking the first option shows Wrong and never Right.
            Do("tap Agent1", "wait 0.6", "click TimeExtender", "click QuestionOption(Clone)#1");
            Assert.True(Shown("Wrong"));
            Assert.False(Shown("Right"));
        }

        [Fact]
        public void SpecialLiberateMakesAFearfulAgentActive()
        {
            Save.SetInt(Save.Int.special_liberates, 1);
            Rescue(6);
            // The 15.1-second wait leaves Agent1 fearful. Clicking the button spends the one saved
            // special liberate, leaving 0. The next tap on the fearful agent makes it active, and
            // the button is then disabled.
            Do("tap Agent1", "wait 0.6", "tap Agent2", "wait 15.1", "click SpecialLiberate");
            Assert.Equal(0, Save.GetInt(Save.Int.special_liberates, -1));
            Assert.Equal("0", Text("Liberates"));
            Do("tap Agent1");
            Assert.Equal(Agent.State.Active, Find("Agent1").GetComponent<Agent>().state);
            Assert.False(Enabled("SpecialLiberate"));
        }

        [Fact]
        public void ReplaySpendsOneRetryDoesNot()
        {
            Save.SetInt(Save.Int.special_replays, 2);
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            Rescue(6);
            // scenesLoaded counts reloads. A special replay spends one saved replay and reloads
            // once, while a Retry after a loss also reloads but leaves the count at 1.
            int loads = Engine.scenesLoaded;
            Do("click SpecialReplay", "click DoReplay");
            Assert.Equal(1, Save.GetInt(Save.Int.special_replays, 0));
            Assert.Equal(loads + 1, Engine.scenesLoaded);
            Assert.Equal("1", Text("Replays"));
            Do("tap Agent1", "wait 37", "click Retry");
            Assert.Equal(loads + 2, Engine.scenesLoaded);
            Assert.Equal(1, Save.GetInt(Save.Int.special_replays, 0));
        }

        [Fact]
        public void NavigationLoadsEachScene()
        {
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            // Each navigation leaves the Rescue scene, so the level is loaded again before the
            // next one. GotoLevelsTutorials opens Levels with the tutorials menu shown.
            Rescue(6);
            Do("click Pause", "click GotoLevels");
            Assert.Equal("Levels", Engine.sceneName);
            Rescue(6);
            Do("send RescueScene GotoAwards");
            Assert.Equal("Awards", Engine.sceneName);
            Rescue(6);
            Do("send RescueScene GotoArticles");
            Assert.Equal("Articles", Engine.sceneName);
            Rescue(6);
            Do("send RescueScene GotoLevelsTutorials");
            Assert.Equal("Levels", Engine.sceneName);
            Assert.True(Shown("TutorialsMenu"));
        }
    }
}
