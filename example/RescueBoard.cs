// The Rescue scene, built in code: Controller first, then RescueScene; the board with the Tile,
// Agent and Block prefabs; the HUD, menus, tutorial box and Cheat panel.
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Example.Build;

namespace Example
{
    static partial class SceneBuilders
    {
        const int TileLayer = 0, PieceLayer = 8, TutorialLayer = 9;

        static void Rescue()
        {
            Common();
            GameObject root = Obj("Rescue");
            Controller controller = Obj("Controller", root).Add<Controller>();
            RescueScene scene = Obj("RescueScene", root).Add<RescueScene>();

            controller.board = Obj("Board", root);
            controller.tileSet = Obj("TileSet", controller.board);
            controller.agentSet = Obj("AgentSet", controller.board);
            controller.tile = TilePrefab();
            controller.agent = AgentPrefab();
            controller.blockPrefab = BlockPrefab();
            controller.background = Renderer(root, "Background");
            controller.bgSprites = Arts("background-", 4);
            controller.levelAreaSprite = Arts("area-", 4);
            controller.snowGenerator = Obj("Snow", root, false);
            controller.snowGenerator.Add<ParticleSystem>();
            controller.leavesGenerator = Obj("Leaves", root, false);
            controller.leavesGenerator.Add<ParticleSystem>();
            controller.blackScreen = Obj("BlackScreen", root, false);
            controller.blackBoardScreen = Obj("BlackBoardScreen", root, false);
            controller.flashImage = Renderer(root, "Flash");
            controller.flashSprites = Arts("flash-", 4);
            controller.pickOneText = Label(root, "PickOne", "", false).gameObject;
            controller.clipWon = Clip("won");
            controller.clipLost = Clip("lost");
            controller.audioClipError = Clip("error");

            Set(controller, "levelNumShower", Label(root, "LevelNum"));
            Set(controller, "levelNameShower", Obj("LevelName", root).Add<TextMeshProUGUI>());
            controller.numLiberatesShower = Label(root, "Liberates");
            controller.numReplaysShower = Label(root, "Replays");
            Btn(root, "Pause", controller, "Pause", true);
            controller.timeExtender = Btn(root, "TimeExtender", controller, "OpenRescueQuestion");
            controller.replayButton = Btn(root, "SpecialReplay", controller, "SpecialReplay");
            controller.rescueButton = Btn(root, "SpecialLiberate", controller, "SpecialLiberateOne");
            foreach (Button button in new[] { controller.timeExtender, controller.replayButton, controller.rescueButton }) button.interactable = false;

            controller.pauseMenu = NewMenu(root, "PauseMenu");
            Img(controller.pauseMenu.gameObject, "LevelType");
            Btn(controller.pauseMenu.gameObject, "Resume", controller, "Pause", false);
            Btn(controller.pauseMenu.gameObject, "GotoLevels", scene);

            controller.winMenu = NewMenu(root, "WinMenu");
            controller.wonSubPanel = Obj("WonPanel", controller.winMenu.gameObject);
            Label(Btn(controller.wonSubPanel, "WonActionButton", scene, "GotoLevels").gameObject, "Text");
            controller.wonTextLiberated = Label(controller.wonSubPanel, "Liberated");
            controller.wonTextAwards = Label(controller.wonSubPanel, "Awards");
            controller.wonRewardImage = Img(controller.wonSubPanel, "Reward").gameObject;
            Btn(controller.winMenu.gameObject, "GotoAwardsOne", scene);

            controller.loseMenu = NewMenu(root, "LoseMenu");
            controller.lostSubPanel = Obj("LosePanel", controller.loseMenu.gameObject);
            Label(Btn(controller.lostSubPanel, "Retry", controller, "ReplayAfterLost").gameObject, "Text");
            Label(Btn(controller.lostSubPanel, "Replay", controller, "SpecialReplay").gameObject, "Text");
            Label(Btn(controller.lostSubPanel, "ToLevels", controller, "LostComplete").gameObject, "Text");
            Label(Btn(controller.lostSubPanel, "Walletbot").gameObject, "Text");
            Label(Btn(controller.lostSubPanel, "PowerupBot").gameObject, "Text");
            controller.lostTextRemain = Label(controller.lostSubPanel, "Remain");
            controller.lostTextAdditional = Label(controller.lostSubPanel, "Additional");
            Set(controller, "buttonToGameOver", Btn(controller.loseMenu.gameObject, "ToGameOver", controller, "GameOver", active: false));
            controller.loseMenuAnswer = NewMenu(root, "LoseMenuAnswer");
            controller.lostTutorialMenu = NewMenu(root, "LostTutorialMenu");

            controller.replayMenu = NewMenu(root, "ReplayMenu");
            Btn(controller.replayMenu.gameObject, "DoReplay", controller);
            Btn(controller.replayMenu.gameObject, "CloseMenu", controller.replayMenu, "Return");
            controller.gameOverMenu = NewMenu(root, "GameOverMenu");
            Btn(controller.gameOverMenu.gameObject, "GotoLevels", scene);

            controller.rescueQuestionMenu = NewMenu(root, "QuestionMenu");
            controller.replayPanel = NewMenu(root, "QuestionPanel").gameObject;
            controller.questionAskSet = Obj("Ask", controller.replayPanel);
            controller.questionText = Label(controller.questionAskSet, "Question");
            controller.qOptionsPanel = Obj("Options", controller.questionAskSet);
            controller.optionPrefab = Btn(Engine.Prefab("QuestionOption"), "QuestionOption").gameObject;
            controller.optionPrefab.Add<QOptionBot>();
            Label(controller.optionPrefab, "Text");
            controller.questionWinSet = Obj("Right", controller.replayPanel, false);
            controller.questionLoseSet = Obj("Wrong", controller.replayPanel, false);
            Btn(controller.replayPanel, "ContinueAfterLostReplay", controller);
            controller.dialogBox = DialogBox(root).GetComponent<Menu>();

            controller.wonTutorialMenu = NewMenu(root, "WonTutorialMenu");
            Obj("Panel", controller.wonTutorialMenu.gameObject);
            Btn(controller.wonTutorialMenu.gameObject, "GoToNextTutorial", controller);
            Btn(controller.wonTutorialMenu.gameObject, "GotoLevelsTutorials", scene);
            Menu tutorial4 = NewMenu(root, "Tutorial4Panel");
            Btn(tutorial4.gameObject, "Continue", controller, "Pause", false);
            Set(scene, "tutorial4Panel", tutorial4);

            scene.tutorialBoton = Obj("TutorialBot", root, false, 20, 2).Add<Boton>();
            scene.tutorialBoton.gameObject.layer = TutorialLayer;
            scene.tutorialBoton.gameObject.Add<BoxCollider2D>();
            scene.tutorialBox = Obj("TutorialBox", controller.board, false).Add<TutorialBox>();
            scene.tutorialBox.gameObject.layer = TutorialLayer;
            scene.tutorialBox.gameObject.Add<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            scene.tutorialBox.theText = Label(scene.tutorialBox.gameObject, "Text");
            scene.tutorialBox.arrowObject = Renderer(scene.tutorialBox.gameObject, "Arrow").gameObject;
            scene.tutorialBox.arrowDirections = Arts("arrow-", 8);
            scene.tutorialBox.tutorialBot = scene.tutorialBoton;
            Set(scene, "levelMusics", new[] { Clip("rock-music"), Clip("ice-music"), Clip("forest-music"), Clip("city-music") });

            NewInfograph(root);
            Cheat cheat = Obj("Cheat", root).Add<Cheat>();
            cheat.inputNumInfo = Obj("NumInfo", cheat.gameObject).Add<InputField>();
            cheat.inputLevel = Obj("Level", cheat.gameObject).Add<InputField>();
            cheat.buttonDestroy = Btn(cheat.gameObject, "DestroyBlocks", cheat, "DestruyeBloques");
        }

        static GameObject TilePrefab()
        {
            GameObject prefab = Engine.Prefab("Tile");
            Tile tile = prefab.Add<Tile>();
            prefab.Add<SpriteRenderer>();
            prefab.Add<BoxCollider2D>().size = new Vector2(1.6f, 1.5f);
            prefab.layer = TileLayer;
            tile.marker = Renderer(prefab, "marker", false).gameObject;
            tile.targeter = Renderer(prefab, "targeter", false).gameObject;
            tile.errorer = Renderer(prefab, "errorer", false).gameObject;
            tile.hinter = Renderer(prefab, "hinter", false).gameObject;
            tile.rockTiles = Arts("rock-tile-", 3);
            tile.iceTiles = Arts("ice-tile-", 3);
            tile.forestTiles = Arts("forest-tile-", 3);
            tile.cityTiles = Arts("city-tile-", 3);
            return prefab;
        }

        static GameObject AgentPrefab()
        {
            GameObject prefab = Engine.Prefab("Agent");
            Agent agent = prefab.Add<Agent>();
            prefab.Add<Animator>();
            prefab.Add<BoxCollider2D>();
            prefab.layer = PieceLayer;
            agent.optionBar = Obj("optionBar", prefab, false);
            agent.iconTarget = Renderer(prefab, "iconTarget", false).gameObject;
            agent.iconUnpickable = Renderer(prefab, "iconUnpickable", false).gameObject;
            agent.inspireSprite = Renderer(prefab, "inspireSprite", false).gameObject;
            agent.powerSign = Renderer(prefab, "powerSign").gameObject;
            agent.linkRU = Obj("linkRU", prefab, false);
            agent.linkRD = Obj("linkRD", prefab, false);
            agent.linkLU = Obj("linkLU", prefab, false);
            agent.linkLD = Obj("linkLD", prefab, false);
            agent.linkLM = Obj("linkLM", prefab, false);
            agent.linkRM = Obj("linkRM", prefab, false);
            agent.linkCU = Obj("linkCU", prefab, false);
            agent.linkCD = Obj("linkCD", prefab, false);
            agent.transRU = Obj("transRU", prefab, false);
            agent.transLU = Obj("transLU", prefab, false);
            agent.transRD = Obj("transRD", prefab, false);
            agent.transLD = Obj("transLD", prefab, false);
            agent.teamUnion = Obj("teamUnion", prefab, false);
            agent.timerText = Label(prefab, "timerText");
            agent.nameText = Label(prefab, "nameText");
            agent.timeShower = Renderer(prefab, "timeShower", false);
            agent.timerStates = Arts("timer-", 10);
            agent.powerSprites1 = Arts("power-", 5);
            foreach (string clip in new[] { "audioTransPam", "audioTransPaf", "audioTransAdm", "audioTransAdf", "audioTransDem", "audioTransDef", "audioInspire", "audioLiberate", "audioTap1", "audioTap2", "audioTap3", "audioWalk" })
            {
                Set(agent, clip, Clip(clip));
            }
            return prefab;
        }

        static GameObject BlockPrefab()
        {
            GameObject prefab = Engine.Prefab("Block");
            Block block = prefab.Add<Block>();
            prefab.Add<Animator>();
            prefab.Add<BoxCollider2D>();
            prefab.layer = PieceLayer;
            block.targeter = Renderer(prefab, "targeter", false).gameObject;
            block.audioClipDestroy = Clip("destroy");
            return prefab;
        }
    }
}
