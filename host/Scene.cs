/*
 * Builds the runner's whole object tree in code and wires its scripts to one another; Session then
 * reaches the result only through Panels, Labels and SendToAll. Make deactivates the root before
 * adding anything under it, adds components in a fixed order, sets their fields, and activates the
 * root as its last step, so no script below starts with its fields still unset. The small helpers
 * Make, Panel, Switch, Label, Button, Item and Obstacle each create one object or component with
 * its wiring. Panel and Label record what they create, which is how Status later finds what to
 * print.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, as the engine would load it: every object is made inside an
/// inactive root, its fields are set as the inspector would, then the root is activated, so that
/// AdCore wakes first, then the managers, then the rest.
/// </summary>
public class Scene
{
	/// <summary>
	/// The y of the floor in the root's space; Max stands on it, and the other floor levels are
	/// kept as offsets from it (shadows 70 below, the slantwise level 30 above), so changing it
	/// moves them all.
	/// </summary>
	public const float FloorLevel = -400f;

	/// <summary>
	/// Every panel made by Panel, in creation order; Status prints the active ones in this order.
	/// </summary>
	public readonly List<GameObject> Panels = new List<GameObject>();
	/// <summary>
	/// Every label made by Label, including those under buttons and inactive panels; Status filters
	/// them by visibility and text.
	/// </summary>
	public readonly List<UILabel> Labels = new List<UILabel>();
	/// <summary>
	/// The top of the tree; SendToAll starts here, and it stays inactive until the last line of
	/// Make.
	/// </summary>
	private GameObject mRoot;

	public static Scene Build()
	{
		Scene scene = new Scene();
		scene.Make();
		return scene;
	}

	private void Make()
	{
		mRoot = new GameObject("UI Root");
		// Deactivated before anything is added under it, so components added below do not start
		// while Make is still setting their fields.
		mRoot.SetActive(false);
		UIRoot uiRoot = mRoot.AddComponent<UIRoot>();
		// A 2560x1440 interface on the 1280x720 screen.
		uiRoot.pixelSizeAdjustment = 2f;

		GameObject managers = Make("Managers", mRoot);
		// Max and his shadow share the same x, 1400 left of centre; the shadow is 70 below the
		// floor, the same offset as FloorLevelForShadow.
		GameObject max = Make("Max", mRoot, -1400, FloorLevel);
		GameObject maxShadow = Make("MaxShadow", mRoot, -1400, FloorLevel - 70);
		GameObject pool = Make("Pool", mRoot);
		GameObject intro = Panel("Intro");
		GameObject tapToPlay = Panel("TapToPlay");
		GameObject inGame = Panel("InGame");
		GameObject pause = Panel("Pause");
		GameObject gameOver = Panel("GameOver");
		// Only Intro is left active, so the game opens on it; the other panels are shown later by
		// SwitchPanel.
		tapToPlay.SetActive(false);
		inGame.SetActive(false);
		pause.SetActive(false);
		gameOver.SetActive(false);

		// The managers, AdCore first.
		managers.AddComponent<AdCore>();
		GameManager gameManager = managers.AddComponent<GameManager>();
		gameManager.MinScrollingSpeed = 120;
		gameManager.MaxScrollingSpeed = 900;
		gameManager.TimeToGetToMaxScrollingSpeed = 60;
		managers.AddComponent<Params>();
		managers.AddComponent<AdTimeManager>();
		managers.AddComponent<SpriteManager>().Speed = 0.1f;
		ObstacleManager obstacles = managers.AddComponent<ObstacleManager>();
		obstacles.Generation = true;
		obstacles.FloorLevel = FloorLevel;
		obstacles.FloorLevelSlantwise = FloorLevel + 30;
		obstacles.FloorLevelForShadow = FloorLevel - 70;
		obstacles.OverlapDiff = 20;
		obstacles.CoinShadowHeight = -70;
		obstacles.RandomOverlap = 10;
		obstacles.ClosestObstacleTime = 1.5f;
		obstacles.ClosestObstacleTimeWhenMulti = 2.5f;
		obstacles.FarthestObstacleTime = 3.5f;
		obstacles.BonusMinHeight = 150;
		obstacles.BonusMaxHeight = 350;
		obstacles.BonusMinDistanceToObstacle = 0.5f;
		obstacles.HeartMinTime = 8;
		obstacles.HeartMaxTime = 15;
		obstacles.CoinBonusMinTime = 10;
		obstacles.CoinBonusMaxTime = 20;
		obstacles.DistanceBonusMinTime = 10;
		obstacles.DistanceBonusMaxTime = 20;
		// These components are added now but get their label, panel and button fields further
		// down, once those objects exist; all of this happens before the root is active.
		Screens screens = managers.AddComponent<Screens>();
		ScoreLabelSingleton score = managers.AddComponent<ScoreLabelSingleton>();
		CoinLabelSingleton coins = managers.AddComponent<CoinLabelSingleton>();
		BestScoreLabelSingleton best = managers.AddComponent<BestScoreLabelSingleton>();
		UISingleton ui = managers.AddComponent<UISingleton>();
		ui.Root = uiRoot;
		managers.AddComponent<Fetch>();
		managers.AddComponent<AdVideoFetcher>();
		managers.AddComponent<AdTest>();
		// FetchAndShow destroys the object that holds it once it has run.
		Make("FetchAndShow", mRoot).AddComponent<FetchAndShow>();

		// Max and his shadow, which moves beside him on the floor.
		UISprite shadowSprite = maxShadow.AddComponent<UISprite>();
		// MaxVisual is a child of Max and moves with him, while the shadow is a separate child of
		// the root, so Max's movement does not carry it; Max and Jump get references to it
		// instead.
		GameObject maxVisual = Make("MaxVisual", max);
		maxVisual.AddComponent<SkeletonAnimation>();
		Max maxScript = max.AddComponent<Max>();
		maxScript.Shadow = maxShadow;
		maxScript.MaxVisual = maxVisual;
		Jump jump = max.AddComponent<Jump>();
		jump.JumpForce = 1500;
		jump.JumpDeceleration = 40;
		jump.Shadow = shadowSprite;
		jump.ShadowGrowFactor = 0.001f;
		jump.ShadowAlphaFactor = 0.001f;
		max.AddComponent<BoxCollider2D>().size = new Vector2(80, 150);

		// Intro.
		intro.AddComponent<IntroScreen>();
		// Switch puts the SwitchPanel on the panel being left, so calling it hides Intro and shows
		// TapToPlay.
		SwitchPanel introToTapToPlay = Switch(intro, tapToPlay);
		Button("Play", intro, 0, -200, true, () => introToTapToPlay.Switch());

		// TapToPlay: a tap anywhere makes Max jump.
		SwitchPanel tapToPlayToInGame = Switch(tapToPlay, inGame);
		tapToPlay.AddComponent<StartGame>();
		tapToPlay.AddComponent<MaxJumpOnClick>();
		DirectPlayIfSecondGame directPlay = tapToPlay.AddComponent<DirectPlayIfSecondGame>();
		// Session.Click refuses any object without an enabled Collider, so the panel needs one to
		// be clickable by the name TapToPlay.
		tapToPlay.AddComponent<Collider>();
		UILabel hint = Label("Hint", tapToPlay, "Tap to jump", 0, 300);
		directPlay.TapToPlayLabel = hint.gameObject;
		// DirectPlayIfSecondGame and UISingleton share this one SwitchPanel, the one on TapToPlay
		// that leads to InGame.
		directPlay.Switch = tapToPlayToInGame;
		directPlay.Debug = false;
		ui.TapToPlayLabel = hint;
		ui.TapToPlayScreen = tapToPlayToInGame;

		// InGame.
		SwitchPanel inGameToGameOver = Switch(inGame, gameOver);
		SwitchPanel inGameToPause = Switch(inGame, pause);
		score.Label = Label("Score", inGame, "0", 1000, 620);
		coins.Label = Label("Coins", inGame, "0", 1000, 520);
		Label("Congrats", inGame, "", 0, 300).gameObject.AddComponent<CongratsLabel>();
		screens.PauseScreenLabel = Label("Countdown", inGame, "", 0, 0);
		screens.PauseScreenLabel.gameObject.SetActive(false);
		screens.PauseBtn = Button("PauseBtn", inGame, -1180, 620, false, () => inGameToPause.Switch());
		screens.PauseBtn.AddComponent<PauseBtn>();
		// The pause button starts hidden; Screens holds the only reference to it kept here.
		screens.PauseBtn.SetActive(false);

		// Pause.
		SwitchPanel pauseToInGame = Switch(pause, inGame);
		score.PauseLabel = Label("PauseScore", pause, "0", 0, 200);
		Button("Resume", pause, 0, -200, true, () =>
		{
			// InGame is shown before UnpauseGame is called, both within the one click.
			pauseToInGame.Switch();
			GameManager.Instance.UnpauseGame();
		});

		// GameOver.
		GameOverScreen gameOverScreen = gameOver.AddComponent<GameOverScreen>();
		// GameOverScreen sits on the GameOver panel but holds the SwitchPanel on InGame, whose
		// Switch hides InGame and shows GameOver.
		gameOverScreen.InGameSwitchPanel = inGameToGameOver;
		screens.GameOverScreen = gameOverScreen;
		SwitchPanel gameOverToTapToPlay = Switch(gameOver, tapToPlay);
		SwitchPanel gameOverToInGame = Switch(gameOver, inGame);
		// Continue is built by hand rather than with Button, so it gets no
		// DisableColliderUntilOnEnable; its ContinueButton script is handed its label, video icon
		// and the Restart and Share buttons.
		GameObject continueButton = Make("Continue", gameOver, 0, -200);
		continueButton.AddComponent<Collider>();
		ContinueButton continueScript = continueButton.AddComponent<ContinueButton>();
		continueButton.AddComponent<ButtonWiring>().Clicked = () => gameOverToInGame.Switch();
		UILabel continueLabel = Label("ContinueLabel", continueButton, "Continue", 0, 0);
		GameObject videoIcon = Make("VideoIcon", continueButton, 0, 60);
		videoIcon.AddComponent<UISprite>();
		continueScript.Children = new GameObject[] { continueLabel.gameObject, videoIcon };
		continueScript.RestartButton = Button("Restart", gameOver, -200, -200, true, () =>
		{
			GameManager.Instance.ResetGame();
			gameOverToTapToPlay.Switch();
		});
		continueScript.ShareButton = Button("Share", gameOver, 200, -200, true, () => GameManager.Instance.ShareOnFacebook());
		score.GameOverLabel = Label("GameOverScore", gameOver, "0", 0, 200);
		// Starts with empty text, so Status leaves it out until something sets its text.
		best.Label = Label("Best", gameOver, "", 0, 100);

		// Buttons outside the panels.
		GameObject appGratis = Button("AppGratis", mRoot, 1100, -600, false, null);
		appGratis.AddComponent<ShowIfAppGratis>();
		Label("AppGratisLabel", appGratis, "Free app of the day", 0, 0);
		Color grey = new Color(0.4f, 0.4f, 0.4f, 1f);
		GameObject sound = Button("Sound", mRoot, 1180, -620, false, null);
		SoundButton soundButton = sound.AddComponent<SoundButton>();
		soundButton.ThisButton = sound.AddComponent<UISprite>();
		soundButton.DisabledColor = grey;
		GameObject music = Button("Music", mRoot, 1060, -620, false, null);
		MusicButton musicButton = music.AddComponent<MusicButton>();
		musicButton.ThisButton = music.AddComponent<UISprite>();
		musicButton.DisabledColor = grey;
		Make("FacebookLoader", mRoot).AddComponent<IOSFacebookLoader>();

		MakePool(pool);

		// The pool templates, the hidden panels and the pause button were deactivated earlier, so
		// they do not start here with the rest.
		mRoot.SetActive(true);
	}

	/// <summary>
	/// Fills the Pool object with inactive templates, which JMHelper.SpawnFromPool finds by name
	/// under Pool and copies.
	/// </summary>
	private void MakePool(GameObject pool)
	{
		Bonus coin = Item(pool, "Coin", "Coin", 60, 0, false);
		coin.gameObject.AddComponent<CoinShadowCheck>().bonus = coin;
		coin.gameObject.AddComponent<CoinSprite>().Sprite = coin.GetComponent<UISprite>();
		// Heart is the only item made with stays set to true, so it is the only one with
		// DontAutoDestruct.
		Item(pool, "Heart", "Heart", 80, 0, true);
		Item(pool, "CoinsTimesTwo", "CoinBonus", 80, 3, false);
		Item(pool, "DistanceTimesTwo", "DistanceBonus", 80, 3, false);
		// ObstacleBonus is the only item given ShouldTransformToCoin, and its HasShadow is true.
		Item(pool, "ObstacleBonus", "ObstacleBonus", 80, 6, false).gameObject.AddComponent<ShouldTransformToCoin>().HasShadow = true;

		// The onTheFloor flag is false for Obstacle and FlyingObstacle and true for the other
		// three.
		Obstacle(pool, "Obstacle", false);
		Obstacle(pool, "Obstacle2", true);
		Obstacle(pool, "Obstacle3", true);
		Obstacle(pool, "RollingObstacle", true).Rolling = true;
		Obstacle(pool, "FlyingObstacle", false).Flying = true;

		foreach (string name in new string[] { "GroundExplosion", "SmallExplosionAlt" })
		{
			GameObject explosion = Make(name, pool);
			explosion.AddComponent<ParticleSystem>();
			explosion.AddComponent<SingleScrollable>().Width = 100;
			explosion.SetActive(false);
		}
	}

	// A coin or a bonus: a sprite that scrolls, a trigger, and a shadow on the floor.
	private static Bonus Item(GameObject pool, string name, string tag, int size, float bonusTime, bool stays)
	{
		GameObject item = Make(name, pool);
		// The tag is set separately from the name. Coin and Heart use the same word for both,
		// while CoinsTimesTwo is tagged CoinBonus; BonusType takes the name, not the tag.
		item.tag = tag;
		UISprite sprite = item.AddComponent<UISprite>();
		sprite.width = size;
		sprite.height = size;
		SingleScrollable scrollable = item.AddComponent<SingleScrollable>();
		scrollable.Sprite = sprite;
		Bonus bonus = item.AddComponent<Bonus>();
		bonus.scrollable = scrollable;
		bonus.BonusType = name;
		bonus.BonusTime = bonusTime;
		bonus.DontAutoDestruct = stays;
		bonus.Shadow = Make("Shadow", item).transform;
		bonus.Shadow.gameObject.AddComponent<UISprite>();
		// The collider matches the sprite's size, so a coin is 60 square and the other items are
		// 80 square.
		item.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		item.SetActive(false);
		return bonus;
	}

	private static SingleScrollable Obstacle(GameObject pool, string name, bool onTheFloor)
	{
		GameObject obstacle = Make(name, pool);
		obstacle.tag = "Obstacle";
		UISprite sprite = obstacle.AddComponent<UISprite>();
		sprite.width = 150;
		sprite.height = 150;
		SingleScrollable scrollable = obstacle.AddComponent<SingleScrollable>();
		scrollable.Sprite = sprite;
		obstacle.AddComponent<Obstacle>().IsOnTheFloor = onTheFloor;
		obstacle.AddComponent<ShouldTransformToCoin>().HasShadow = onTheFloor;
		// The collider, 100 by 120, is smaller than the 150-square sprite.
		obstacle.AddComponent<BoxCollider2D>().size = new Vector2(100, 120);
		obstacle.SetActive(false);
		return scrollable;
	}

	/// <summary>
	/// Sends a message to the scripts of every active object, as the engine sends its own.
	/// </summary>
	public void SendToAll(string message, object value)
	{
		SendToAll(mRoot.transform, message, value);
	}

	/// <summary>
	/// Visits a node before its children, depth first, starting from the root.
	/// </summary>
	private static void SendToAll(Transform node, string message, object value)
	{
		node.gameObject.SendMessage(message, value);
		foreach (Transform child in node)
		{
			SendToAll(child, message, value);
		}
	}

	private static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// The position is set after parenting, so x and y are in the parent's space: the video
		// icon at (0, 60) under Continue sits 60 above that button.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	private GameObject Panel(string name)
	{
		GameObject panel = Make(name, mRoot);
		Panels.Add(panel);
		return panel;
	}

	private static SwitchPanel Switch(GameObject from, GameObject to)
	{
		// The component goes on from, so its Switch hides the panel that holds it; a panel with
		// several exits holds several SwitchPanel components.
		SwitchPanel switchPanel = from.AddComponent<SwitchPanel>();
		switchPanel.Panel = to;
		return switchPanel;
	}

	private UILabel Label(string name, GameObject parent, string text, float x, float y)
	{
		UILabel label = Make(name, parent, x, y).AddComponent<UILabel>();
		label.text = text;
		// Labels made with empty text are recorded too; Status skips them until they get text.
		Labels.Add(label);
		return label;
	}

	// A button takes clicks on its collider; one that takes one click per showing turns its
	// collider off when clicked, until its panel shows again.
	private static GameObject Button(string name, GameObject parent, float x, float y, bool oneClick, Action clicked)
	{
		GameObject button = Make(name, parent, x, y);
		// The Collider is always added, because Session.Click needs an enabled one; when clicked
		// is null, the collider is all the button gets.
		Collider collider = button.AddComponent<Collider>();
		if (oneClick)
		{
			button.AddComponent<DisableColliderUntilOnEnable>().Col = collider;
		}
		if (clicked != null)
		{
			button.AddComponent<ButtonWiring>().Clicked = clicked;
		}
		return button;
	}
}

/// <summary>
/// The scene's wiring of a button to a public method, which the engine's editor would hold.
/// </summary>
public class ButtonWiring : MonoBehaviour
{
	public Action Clicked;

	void OnClick()
	{
		// Called without a null check; every ButtonWiring made in Scene is given a non-null
		// action.
		Clicked();
	}
}
