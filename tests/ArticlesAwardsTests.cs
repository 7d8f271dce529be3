/*
 * Checks the Articles and Awards scenes end to end. Each test seeds save keys or scene parameters,
 * starts the scene, drives it with click and wait commands, and reads back shown objects, texts,
 * colours and saved values. Read articles are stored in articles_read as zero-based indices, while
 * the Title#n objects count from one, so index 1 greys the second title.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class ArticlesAwardsTests : GameTest
    {
        /// <summary>
        /// Exact colour of a read article's title; Color.Equals compares each component exactly, so
        /// any other shade counts as unread.
        /// </summary>
        static readonly Color Grey = new Color(.7f, .7f, .7f);

        static void OpenArticles()
        {
            Start("Articles");
            Do("wait 0.2");
        }

        [Fact]
        public void ListShowsEveryTitleGreysReadOnesAndCountsLiberates()
        {
            Save.SetString(Save.Str.articles_read, "1");
            Save.SetInt(Save.Int.special_liberates, 4);
            OpenArticles();
            Assert.Equal(new[] { "Freedom of speech", "Freedom of movement", "Freedom of association" }, new[] { 1, 2, 3 }.Select(i => Text("Title#" + i)));
            Assert.Equal(new[] { false, true, false }, new[] { 1, 2, 3 }.Select(i => Find("Title#" + i).GetComponent<Text>().color.Equals(Grey)));
            Assert.Equal("4", Text("Liberates"));
        }

        [Fact]
        public void OpenShowsTitleBodyAndQuestionOnlyWhenUnread()
        {
            Save.SetString(Save.Str.articles_read, "0");
            OpenArticles();
            Do("click MoreBot#2");
            // In the opened article the title is the fourth object named Title, after the three in
            // the list.
            Assert.Equal("Freedom of movement", Text("Title#4"));
            Assert.StartsWith("Freedom of movement is the right", Text("Body"));
            Assert.Equal("What does freedom of movement allow?", Text("Question"));
            Assert.Equal(3, Find("Options").transform.childCount);
            // Index 0 was already marked read, so the first article opens with its body but
            // without the question section.
            Do("click Return", "click MoreBot#1");
            Assert.StartsWith("Freedom of speech lets", Text("Body"));
            Assert.False(Shown("QuestionSection"));
        }

        [Fact]
        public void RightAnswerRewardsAndMarksReadWrongOneLeavesItUnread()
        {
            OpenArticles();
            Do("click MoreBot#3", "click Option(Clone)#1");
            Assert.True(Shown("Wrong"));
            Assert.False(Shown("QuestionSection"));
            // A wrong answer records nothing, so the question is shown again when the same article
            // is reopened.
            Assert.Equal("", Save.GetString(Save.Str.articles_read, ""));
            Do("click Return", "click MoreBot#3");
            Assert.True(Shown("Question"));
            Do("click Option(Clone)#3", "wait 0.2");
            Assert.True(Shown("Correct"));
            Assert.Equal(1, Save.GetInt(Save.Int.special_liberates, 0));
            Assert.Equal("1", Text("Liberates"));
            // The third article is stored as its zero-based index 2, and its list title turns
            // grey.
            Assert.Equal("2", Save.GetString(Save.Str.articles_read, ""));
            Assert.Equal(Grey, Find("Title#3").GetComponent<Text>().color);
        }

        [Fact]
        public void ShareOpensPostShareMenuAndAddsAReplay()
        {
            Save.SetInt(Save.Int.special_replays, 2);
            OpenArticles();
            // The menu is not shown at 1.9 seconds but is shown at 2.1, so the post-share menu and
            // the extra replay come about two seconds after Share.
            Do("click MoreBot#1", "click Share", "wait 1.9");
            Assert.False(Shown("PostShareMenu"));
            Do("wait 0.2");
            Assert.True(Shown("PostShareMenu"));
            Assert.Equal(3, Save.GetInt(Save.Int.special_replays, 0));
        }

        [Fact]
        public void GoToLevelsLoadsLevels()
        {
            OpenArticles();
            Do("click GoToLevels");
            Assert.Equal("Levels", Engine.sceneName);
            Assert.Equal("0", Text("Agents"));
        }

        [Fact]
        public void AwardsUnlockTheFirstInfographicsAndShowReplays()
        {
            Save.SetInt(Save.Int.num_infographics, 2);
            Save.SetInt(Save.Int.special_replays, 5);
            Start("Awards");
            // Twenty award buttons are built whatever num_infographics says, and the grid height
            // is seven times 290.
            Assert.Equal(20, Find("Grid").transform.childCount);
            Assert.Equal(7 * 290f, Find("Grid").GetComponent<RectTransform>().sizeDelta.y);
            Assert.Contains("sprite infographic-2", Describe("InfographicButton(Clone)#2"));
            // With num_infographics 2 only the first two buttons carry their own sprite, and
            // clicking a locked button opens no menu.
            Assert.Contains("sprite infographic-locked", Describe("InfographicButton(Clone)#3"));
            Assert.Equal("5", Text("Replays"));
            Do("click InfographicButton(Clone)#3");
            Assert.False(Shown("InfographicMenu"));
            Do("click InfographicButton(Clone)#2");
            Assert.Contains("sprite infographic-big-2", Describe("Image"));
            Do("click Close");
            Assert.False(Shown("InfographicMenu"));
        }

        [Fact]
        public void OpenAwardParameterOpensItOnceAndBackFollowsFrom()
        {
            // The parameter is zero-based, so 3 opens big image 4; it is emptied once read, so the
            // award opens only once.
            Scenes.setParam("open-award", "3");
            Start("Awards");
            Assert.Contains("sprite infographic-big-4", Describe("Image"));
            Assert.Equal("", Scenes.getParam("open-award"));
            Save.SetString(Save.Str.liberated, "0,1,2,3");
            Save.SetInt(Save.Int.level_current, 7);
            // Back follows where Awards came from: Levels when Awards was started directly or from
            // Levels, and Home when it was opened from Home.
            Do("click Close", "click Back");
            Assert.Equal("Levels", Engine.sceneName);
            Do("click GoToHome", "click Awards", "click Back");
            Assert.Equal("Home", Engine.sceneName);
            Do("click Continue", "click GoToAwards", "click Back");
            Assert.Equal("Levels", Engine.sceneName);
        }

        [Fact]
        public void SharingAnInfographicRewardsOnceAnOpen()
        {
            Save.SetInt(Save.Int.num_infographics, 1);
            Start("Awards");
            // Share is clicked twice, yet only one replay is added for this opening of the
            // infographic.
            Do("click InfographicButton(Clone)", "click Share", "click Share", "wait 2.1");
            Assert.True(Shown("PostShareMenu"));
            Assert.Equal(1, Save.GetInt(Save.Int.special_replays, 0));
            Assert.Equal("1", Text("Replays"));
        }

        [Fact]
        public void ReaderGivesResourceTextOrNull()
        {
            var reader = new MyXMLReader();
            // A known resource gives an object whose text is its XML, and an unknown name gives
            // null.
            Assert.StartsWith("<articles>", reader.GetFromResources("articles").text);
            Assert.Null(reader.GetFromResources("nothing"));
        }
    }
}
