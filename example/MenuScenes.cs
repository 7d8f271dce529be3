// The scenes that the game loads by name, built in code with blank placeholder art: Home, Loading,
// Intro, Levels, Story, Articles and Awards (Rescue is in RescueBoard.cs).
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static partial class SceneBuilders
    {
        public static void Register()
        {
            Engine.AddScene("Home", Home);
            Engine.AddScene("Loading", () => { Common(); Obj("Loading").Add<LoadingScene>(); });
            Engine.AddScene("Intro", Intro);
            Engine.AddScene("Levels", Levels);
            Engine.AddScene("Story", Story);
            Engine.AddScene("Rescue", Rescue);
            Engine.AddScene("Articles", Articles);
            Engine.AddScene("Awards", Awards);
        }

        static void Home()
        {
            Common();
            GameObject root = Obj("Home");
            HomeScene home = root.Add<HomeScene>();
            home.newGamePanel = NewMenu(root, "NewGamePanel");
            Btn(home.newGamePanel.gameObject, "Yes", home, "NewGameDo");
            Btn(home.newGamePanel.gameObject, "No", home, "CloseMenu");
            home.configPanel = NewMenu(root, "ConfigPanel");
            home.spritesSound = new[] { Art("sound-on"), Art("sound-off") };
            home.imageSound = Btn(home.configPanel.gameObject, "Sound", home, "ToggleSound").GetComponent<Image>();
            home.imageSound.sprite = home.spritesSound[0];
            Btn(home.configPanel.gameObject, "Credits", home, "OpenCredits");
            Btn(home.configPanel.gameObject, "Close", home, "CloseMenu");
            home.creditsMenu = NewMenu(root, "CreditsMenu");
            foreach (string link in new[] { "OpenFFLink", "OpenShockLink", "OpenTortelixLink", "OpenFreinLink", "OpenFreedomAgentsLink", "OpenEmailLink" })
            {
                Btn(home.creditsMenu.gameObject, link, home);
            }
            Btn(home.creditsMenu.gameObject, "Close", home, "CloseMenu");
            Btn(root, "NewGame", home);
            home.continueButton = Btn(root, "Continue", home, "GoToLevels").gameObject;
            Btn(root, "Config", home, "OpenConfig");
            Btn(root, "Awards", home, "GoToAwards");
            Btn(root, "Exit", home);
            Set(home, "homeMusic", Clip("home-music"));
        }

        static void Intro()
        {
            Common();
            GameObject root = Obj("Intro");
            IntroScene intro = root.Add<IntroScene>();
            Set(intro, "fadeBackground", Fade(root));
            Set(intro, "seq1Image", Img(root, "Seq1", "intro-1").gameObject);
            Set(intro, "seq2Image", Img(root, "Seq2", "intro-2", 1, false).gameObject);
            Set(intro, "seq3Image", Img(root, "Seq3", "intro-3", 1, false).gameObject);
            Set(intro, "panelText1", Panel(root, "Panel1", "Placeholder caption one."));
            Set(intro, "panelText2", Panel(root, "Panel2", "Placeholder caption two."));
            Set(intro, "panelText3", Panel(root, "Panel3", "Placeholder caption three."));
        }

        static GameObject Fade(GameObject root)
        {
            Image fade = Img(root, "Fade");
            fade.color = new Color(0, 0, 0, 1);
            return fade.gameObject;
        }

        static void Levels()
        {
            Common();
            GameObject root = Obj("Levels");
            LevelsScene levels = root.Add<LevelsScene>();
            levels.backGround = Obj("Map", root);
            for (int n = 6; n <= 25; n++)
            {
                Button level = Btn(levels.backGround, "Level" + n);
                level.tag = "LevelBot";
                level.gameObject.Add<LevelButton>().num = n;
            }
            levels.numAgentsText = Label(root, "Agents");
            levels.liberatesText = Label(root, "Liberates");
            levels.replaysText = Label(root, "Replays");

            levels.prepareMenu = NewMenu(root, "PrepareMenu");
            GameObject prepare = levels.prepareMenu.gameObject;
            prepare.Add<Image>();
            levels.prepareMenuBg = Arts("area-", 4);
            levels.levelNumberText = Label(prepare, "LevelNumber");
            levels.nameText = Label(prepare, "Name");
            levels.descText = Label(prepare, "Desc");
            levels.saveableText = Label(prepare, "Saveable");
            levels.numPrepareAgentsText = Label(prepare, "NumPrepareAgents", "0");
            foreach (string name in new[] { "PrepareAddOne", "PrepareMinusOne", "GoToRescue", "CloseMenu" }) Btn(prepare, name, levels);

            levels.tutorialsMenu = NewMenu(root, "TutorialsMenu");
            GameObject tutorials = levels.tutorialsMenu.gameObject;
            for (int n = 1; n <= 5; n++) Btn(tutorials, "Tutorial" + n, levels, "RescuePrepareTutorial", n.ToString());
            Btn(tutorials, "Characters", levels, "RescuePrepareCharacters");
            levels.tutorialsBackButton = Btn(tutorials, "Back", levels, "CloseMenu");
            levels.tutorialsSkipButton = Btn(tutorials, "Skip", levels, "SkipTutorials");

            levels.prepareTutorialsMenu = NewMenu(root, "PrepareTutorialsMenu");
            levels.tutorialPanel = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                GameObject panel = levels.tutorialPanel[i] = Obj("TutorialPanel" + (i + 1), levels.prepareTutorialsMenu.gameObject, false);
                if (i < 5) Btn(panel, "Play", levels, "GoToRescueTutorial", (i + 1).ToString());
                else Btn(panel, "Play", levels, "TutorialCharacters");
                Btn(panel, "BackTwo", levels);
                Btn(panel, "CloseMenu", levels);
            }
            levels.theCharactersMenu = NewMenu(root, "CharactersMenu");
            Btn(levels.theCharactersMenu.gameObject, "CloseMenu", levels);

            levels.agentsMenu = NewMenu(root, "AgentsMenu");
            levels.candidateBoxList = Obj("CandidateList", levels.agentsMenu.gameObject);
            for (int i = 1; i <= 2; i++)
            {
                Button entry = Btn(levels.candidateBoxList, "Candidate" + i);
                Candidate candidate = entry.gameObject.Add<Candidate>();
                candidate.personIndex = 3 + i;
                candidate.agentImage = Img(entry.gameObject, "Face", "face-" + i);
                candidate.nameText = Label(entry.gameObject, "Name", People.list[3 + i].name);
                entry.onClick.AddListener(candidate.Click);
            }
            Btn(levels.agentsMenu.gameObject, "CloseMenu", levels);
            levels.candidateBox = Engine.Prefab("CandidateBox");
            levels.agentPrefab = Engine.Prefab("AgentFace");

            levels.statsTextShower = Obj("StatsText", root, false);
            Label(levels.statsTextShower, "text");
            levels.sell = Obj("sell", root).Add<Dropdown>();
            levels.dialogBox = NewMenu(root, "DialogBox");
            foreach (string name in new[] { "GoToHome", "GoToArticles", "GoToAwards", "OpenAgents", "OpenTutorials", "GoEast", "GoWest" }) Btn(root, name, levels);
            Set(levels, "levelMusic", Clip("levels-music"));
        }

        static void Story()
        {
            Common();
            GameObject root = Obj("Story");
            StoryScene story = root.Add<StoryScene>();
            foreach (string image in new[] { "seq1Imagea", "seq1Imageb", "seq2Imagea", "seq2Imageb", "seq3Imagea", "seq3Imageb", "seq4Image", "goodEnd1", "goodEnd2", "badEnd1" })
            {
                Set(story, image, Img(root, image, image, 1, false).gameObject);
            }
            Set(story, "seqTopPanel", Panel(root, "Top", ""));
            Set(story, "seqMiddlePanel", Panel(root, "Middle", ""));
            Set(story, "seqBottomPanel", Panel(root, "Bottom", ""));
            Set(story, "fadeBackground", Fade(root));
            Set(story, "skipButton", Btn(root, "Skip", story, "ToRescue"));
            Set(story, "creditsButton", Btn(root, "Credits", story, "ToCredits", active: false));
            Set(story, "bgMusic", Clip("story-music"));
        }

        static void Articles()
        {
            Common();
            GameObject root = Obj("Articles");
            ArticlesScene articles = root.Add<ArticlesScene>();
            Obj("AndroidSocialShare").Add<AndroidSocialShare>();
            articles.liberatesText = Label(root, "Liberates");
            articles.scroller = Obj("Scroller", root);
            articles.scrollContent = Obj("Content", articles.scroller);
            articles.articlesSpace = Obj("List", articles.scrollContent);
            articles.articlePrefab = Engine.Prefab("Article");
            Label(articles.articlePrefab, "Title");
            Btn(articles.articlePrefab, "MoreBot");

            articles.singleArticleMenu = NewMenu(root, "ArticleMenu");
            GameObject menu = articles.singleArticleMenu.gameObject;
            Label(menu, "Title");
            articles.longArticleText = Label(menu, "Body");
            articles.questionSection = Obj("QuestionSection", menu);
            articles.longArticleQuestion = Label(articles.questionSection, "Question");
            articles.longArticleOptions = Obj("Options", articles.questionSection);
            articles.longArticleOptionPrefab = Btn(Engine.Prefab("Option"), "Option").gameObject;
            Label(articles.longArticleOptionPrefab, "Text");
            articles.correctAnswer = Obj("Correct", menu, false);
            articles.correctAnswerPlus = Obj("Plus", articles.correctAnswer);
            articles.wrongAnswer = Obj("Wrong", menu, false);
            articles.shareButton = Btn(menu, "Share");
            Btn(menu, "Return", articles.singleArticleMenu);
            Set(articles, "postShareMenu", PostShareMenu(root));
            articles.dialogBox = NewMenu(root, "DialogBox");
            Btn(root, "GoToLevels", articles);
            Set(articles, "sceneMusic", Clip("articles-music"));
        }

        static Menu PostShareMenu(GameObject root)
        {
            Menu menu = NewMenu(root, "PostShareMenu");
            Btn(menu.gameObject, "Return", menu);
            return menu;
        }

        static void Awards()
        {
            Common();
            GameObject root = Obj("Awards");
            AwardsScene awards = root.Add<AwardsScene>();
            Obj("AndroidSocialShare").Add<AndroidSocialShare>();
            Infograph infograph = NewInfograph(root);
            awards.infogGrid = Obj("Grid", root);
            awards.infogButtonPrefab = Btn(Engine.Prefab("InfographicButton"), "InfographicButton").gameObject;
            awards.replaysText = Label(root, "Replays");
            awards.backButton = Btn(root, "Back");
            awards.infographicMenu = NewMenu(root, "InfographicMenu");
            infograph.thisImage = Img(awards.infographicMenu.gameObject, "Image");
            infograph.shareButton = Btn(awards.infographicMenu.gameObject, "Share");
            Btn(awards.infographicMenu.gameObject, "Close", infograph);
            Set(infograph, "postShareMenu", PostShareMenu(root));
            Set(awards, "sceneMusic", Clip("awards-music"));
        }

        /// <summary>The catalogue of 20 infographics, small and big, with its dialog.</summary>
        static Infograph NewInfograph(GameObject root)
        {
            Infograph infograph = Obj("Infograph", root).Add<Infograph>();
            infograph.catalog = Arts("infographic-", 20);
            infograph.bigformat = Arts("infographic-big-", 20);
            infograph.defaultSprite = Art("infographic-locked");
            infograph.dialog = DialogBox(root);
            return infograph;
        }

        static Dialog DialogBox(GameObject root)
        {
            Menu menu = NewMenu(root, "DialogBox");
            Dialog dialog = menu.gameObject.Add<Dialog>();
            dialog.titleBox = Label(menu.gameObject, "Title").gameObject;
            dialog.descBox = Label(menu.gameObject, "Desc");
            dialog.bot1 = Btn(menu.gameObject, "Button1", active: false);
            Label(dialog.bot1.gameObject, "Text");
            dialog.bot2 = Btn(menu.gameObject, "Button2", active: false);
            Label(dialog.bot2.gameObject, "Text");
            Btn(menu.gameObject, "Close", dialog);
            return dialog;
        }
    }
}
