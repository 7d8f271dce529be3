/*
 * Checks rules outside a single scripted level: reading and writing saved number lists and
 * per-level attempt counts, the order of time-extender questions, infographic wrap-around, the
 * lose condition and the art used by early levels. The first two tests call static helpers
 * directly; the rest load scenes through the Game helpers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class RulesTests : GameTest
    {
        [Fact]
        public void SavedListsSkipEmptyPiecesAndReadBadNumbersAsZero()
        {
            // Empty pieces are skipped while the unparsable "a" becomes 0, so a damaged saved list
            // still loads.
            Assert.Equal(new List<int> { 1, 2, 0 }, Tools.SplitToInts("1,,2,a,"));
            Assert.Equal("1,2,0", Tools.JoinInts(new List<int> { 1, 2, 0 }));
            Save.SaveAttempts(new Dictionary<int, int> { { 3, 2 }, { 5, 1 } });
            Assert.Equal("3:2,5:1", Save.GetString(Save.Str.attempts, ""));
            // A piece without a colon ("7") and empty pieces are dropped from attempts, while an
            // unreadable count ("3:x") reads as 0.
            Save.SetString(Save.Str.attempts, "7,3:x,,8:2");
            Assert.Equal(new Dictionary<int, int> { { 3, 0 }, { 8, 2 } }, Save.GetAttempts());
        }

        [Fact]
        public void QuestionsGoInOrderAndWrapAfterTheLast()
        {
            // Next returns lastShown plus one and stores it; after 21 it starts again at 1.
            Questions.lastShown = 0;
            Assert.Equal(1, Questions.Next().number);
            Assert.Equal(2, Questions.Next().number);
            Questions.lastShown = 20;
            Assert.Equal(21, Questions.Next().number);
            Questions.lastShown = 21;
            Assert.Equal(1, Questions.Next().number);
            Assert.Equal(1, Questions.lastShown);
            Assert.True(Questions.Answer(4, 2));
            Assert.False(Questions.Answer(4, 1));
        }

        [Fact]
        public void InfographicPastTheEndWrapsAround()
        {
            Start("Awards");
            // Index 23 is past the last infographic, and the Awards scene wraps it round to image
            // 4.
            Do("send Awards OpenInfoGraphicMenu 23");
            Assert.Contains("sprite infographic-big-4", Describe("Image"));
        }

        [Fact]
        public void LevelIsLostWhenFewerThanTwoAgentsCanAct()
        {
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            Rescue(6);
            // After 15 seconds two of the three activated agents are fearful and one can still
            // act, so play goes on. One more second loses the level before any of the four named
            // agents is enslaved.
            Do("tap Agent1", "wait 0.6", "tap Agent2", "wait 0.6", "tap Agent3", "wait 15");
            Assert.Equal(2, Object.FindObjectsOfType<Agent>().Count(a => a.state == Agent.State.Fearful));
            Assert.False(Shown("LoseMenu"));
            Do("wait 1");
            Assert.True(Shown("LoseMenu"));
            Assert.DoesNotContain(Object.FindObjectsOfType<Agent>(), a => a.personIndex < 4 && a.state == Agent.State.Slave);
        }

        [Fact]
        public void EarlyLevelsUseTheFirstArtSet()
        {
            // The Levels preparation menu for level 6 shows the same area-1 art. Levels 1 and 6
            // also share background, music and tile art.
            Save.SetInt(Save.Int.level_current, 6);
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            Start("Levels");
            Do("click Level6");
            Assert.Contains("sprite area-1", Describe("PrepareMenu"));
            foreach (int level in new[] { 1, 6 })
            {
                Fresh();
                Rescue(level);
                Assert.Contains("sprite background-1", Describe("Background"));
                Assert.Equal(" playing rock-music", Describe("Music"));
                Assert.Contains("sprite rock-tile-", Describe("Tile_11"));
            }
        }
    }
}
