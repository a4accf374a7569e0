/*
 * Builds the scene's object tree in code. One GameSystem object carries the managers, inactive
 * templates serve as prefabs, a canvas holds the menus, and three mazes share one ball pool.
 * Helpers make UI objects, buttons with a script, texts and pools. The fields that link scripts
 * are filled only after every object exists; the engine wakes behaviours once Build returns, so
 * each field set here is in place before any Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code the way Unity loads it: each object, its components and every
/// public field that a script reads. UI positions are from the screen's centre (1080 × 1920).
/// </summary>
public static class SampleScene {
	public static void Build() {
		// Program finds this object and its GameMgr by this tag, so the object must keep the tag
		// and stay active.
		var system = new GameObject("GameSystem") { tag = "GameSystem" };
		var gameSystem = system.AddComponent<GameSystem>();
		var gameMgr = system.AddComponent<GameMgr>();
		var uiMgr = system.AddComponent<UIMgr>();
		var levelMgr = system.AddComponent<LevelMgr>();
		var touchListener = system.AddComponent<TouchListener>();

		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("Light").AddComponent<BackgroundLight>();
		var background = new GameObject("Background");
		background.AddComponent<MeshRenderer>();
		var keeper = new GameObject("Keeper");

		// Prefabs: inactive templates outside the game's flow.
		var ball = Prefab(new GameObject("Ball"));
		// Prefab has already made Ball inactive. Its components, and the Ball script added below,
		// are skipped by searches for active objects, and its scripts are not woken until a clone
		// of it is made active.
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<MeshRenderer>();
		var block = Prefab(new GameObject("Block"));
		block.AddComponent<MeshRenderer>();
		block.AddComponent<BoxCollider>();
		var popup = Prefab(UI("ScoreIncrement", null));
		popup.AddComponent<Text>();
		var part = Prefab(UI("FinishAnimationPart", null));
		part.AddComponent<Image>();

		// All three mazes draw from this one pool, sized 200, on its own BallsPool object.
		var ballsPool = NewPool(new GameObject("BallsPool"), ball.AddComponent<Ball>(), 200);

		var canvas = UI("Canvas", null);
		var raycaster = canvas.AddComponent<GraphicRaycaster>();

		var startMenu = UI("StartMenu", canvas);
		var touchIcon = UI("TouchIcon", startMenu, 0, 0, 150, 150);
		touchIcon.AddComponent<Image>();
		touchIcon.AddComponent<TouchIcon>();
		// NewButton returns the button's script, so this field belongs to that script. At x -420
		// the button sits 120 points from the left edge of the 1080-wide screen, and y 860 is 100
		// below the top.
		NewButton<SettingsOptionButton>("SettingsOptionButton", startMenu, -420, 860).uiMgr = uiMgr;
		var settings1 = UI("Settings1", startMenu, -420, 700, 160, 140);
		settings1.AddComponent<Image>();
		// Settings2 has no size; its four buttons step down by 160, from y 700 to 220.
		var settings2 = UI("Settings2", startMenu);
		NewButton<SettingsButton>("SettingsButton", settings2, -420, 700).uiMgr = uiMgr;
		NewButton<GameCenterButton>("GameCenterButton", settings2, -420, 540);
		NewButton<GDPROpenButton>("GDPRButton", settings2, -420, 380);
		NewButton<RestorePurchasesButton>("RestorePurchasesButton", settings2, -420, 220);

		var gameMenu = UI("GameMenu", canvas);

		var finishMenu = UI("FinishMenu", canvas);
		// GameMgr takes the button's object rather than its script, and the label Text sits on
		// that same object.
		var continueButton = NewButton<FinishButton>("ContinueButton", finishMenu, 0, -500).gameObject;
		continueButton.AddComponent<Text>().text = "CONTINUE";
		var additionalBallsOutput = NewText("AdditionalBallsOutput", finishMenu, -200, "+5 BALLS");

		var settingsMenu = UI("SettingsMenu", canvas);
		var levelInput = UI("LevelInput", settingsMenu, 0, 200, 600, 150);
		levelInput.AddComponent<InputField>();
		var saveSettingsButton = NewButton<SaveSettingsButton>("SaveSettingsButton", settingsMenu, 0, 0);
		saveSettingsButton.levelInput = levelInput;
		saveSettingsButton.levelMgr = levelMgr;
		// The menu is hidden after its children are added. Once Build returns, only behaviours
		// active in the hierarchy are woken, so those under this menu wait until it is shown.
		settingsMenu.SetActive(false);

		var perfectContainer = UI("PerfectContainer", canvas);
		var perfectHeader = NewText("PerfectHeader", perfectContainer, 100, "PERFECT");
		var perfectAddScoreOutput = NewText("PerfectAddScoreOutput", perfectContainer, 0, "");
		perfectContainer.SetActive(false);

		var scoreIncrements = UI("ScoreIncrements", canvas);
		var scoreIncrementDisplayMgr = scoreIncrements.AddComponent<ScoreIncrementDisplayMgr>();
		scoreIncrementDisplayMgr.scoreIncrementPool = NewPool(scoreIncrements, popup.AddComponent<ScoreIncrementOutput>(), 50);
		var finishAnimation = UI("FinishAnimation", canvas);
		var finishAnimationMgr = finishAnimation.AddComponent<FinishAnimationMgr>();
		finishAnimationMgr.finishAnimationParts = NewPool(finishAnimation, part.AddComponent<FinishAnimationPart>(), 200);

		var crossPromoCanvas = UI("CrossPromoCanvas", null);
		touchListener.raycasterCrossPromo = crossPromoCanvas.AddComponent<GraphicRaycaster>();
		touchListener.eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();

		// The mazes share the pool, the level manager, the score display and the wall template;
		// each one's position is set by its own Init.
		var mazes = new Maze[3];
		for (int i = 0; i < 3; ++i) {
			mazes[i] = new GameObject("Maze" + i).AddComponent<Maze>();
			mazes[i].ballsPool = ballsPool;
			mazes[i].levelMgr = levelMgr;
			mazes[i].scoreIncrementDisplayMgr = scoreIncrementDisplayMgr;
			mazes[i].block = block;
		}

		gameSystem.gameMgr = gameMgr;
		gameSystem.uiMgr = uiMgr;

		gameMgr.levelMgr = levelMgr;
		gameMgr.mazes = mazes;
		gameMgr.keeper = keeper;
		gameMgr.background = background;
		gameMgr.ballsPool = ballsPool;
		gameMgr.uiMgr = uiMgr;
		gameMgr.scoreIncrementDisplayMgr = scoreIncrementDisplayMgr;
		gameMgr.additionalBallsOutput = additionalBallsOutput;
		gameMgr.continueButton = continueButton;
		gameMgr.finishAnimationMgr = finishAnimationMgr;

		uiMgr.startMenu = startMenu;
		uiMgr.gameMenu = gameMenu;
		uiMgr.finishMenu = finishMenu;
		uiMgr.perfectContainer = perfectContainer;
		uiMgr.settingsMenu = settingsMenu;
		uiMgr.saveSettingsButton = saveSettingsButton;
		uiMgr.perfectHeader = perfectHeader;
		uiMgr.perfectAddScoreOutput = perfectAddScoreOutput;
		uiMgr.settings1 = settings1;
		uiMgr.settings2 = settings2;

		touchListener.gameSystem = gameSystem;
		touchListener.uiMgr = uiMgr;
		touchListener.raycaster = raycaster;
	}

	/// <summary>
	/// Clones copy the inactive flag, so each copy stays hidden until its maker activates it, as
	/// Maze's BuildWall does for walls.
	/// </summary>
	static GameObject Prefab(GameObject template) {
		template.SetActive(false);
		return template;
	}

	static Pool NewPool(GameObject holder, IPoolable part, int size) {
		var pool = holder.AddComponent<Pool>();
		pool.poolPart = part;
		pool.size = size;
		return pool;
	}

	/// <summary>
	/// The RectTransform is added before SetParent because AddComponent swaps it in for the plain
	/// Transform. x and y are offsets from the parent's position, and a null parent makes the
	/// object a root.
	/// </summary>
	static GameObject UI(string name, GameObject parent, float x = 0, float y = 0, float width = 0, float height = 0) {
		var ui = new GameObject(name);
		var rect = ui.AddComponent<RectTransform>();
		rect.SetParent(parent?.transform);
		rect.localPosition = new Vector3(x, y);
		rect.sizeDelta = new Vector2(width, height);
		return ui;
	}

	static Text NewText(string name, GameObject parent, float y, string text) {
		var output = UI(name, parent, 0, y).AddComponent<Text>();
		output.text = text;
		return output;
	}

	/// <summary>
	/// Every button is 200 by 140 with an Image and a Button; Program's click command finds the
	/// Button by this name.
	/// </summary>
	static T NewButton<T>(string name, GameObject parent, float x, float y) where T : Component, new() {
		var button = UI(name, parent, x, y, 200, 140);
		button.AddComponent<Image>();
		button.AddComponent<Button>();
		return button.AddComponent<T>();
	}
}
