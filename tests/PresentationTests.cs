/*
 * Tests the game's presentation code (PlayMaker actions, AR camera components, tweens and NGUI
 * label writers) by building small scenes of GameObjects, running an action or component, stepping
 * frames and checking the result. Every test starts in English with a fixed 0.1 second frame, so a
 * count of frames converts directly into tween time. The file's own helpers build players, widgets
 * and end panels. Run, Fsm, Child, List, Target and Logs are inherited from HostTest. Many
 * expectations are exact rich-text strings, so the colour tags and spacing in them are part of
 * what is checked.
 */
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Holoville.HOTween;
using I2.Loc;
using Tordevik.Tsuro;
using UnityEngine;
using UnityEngine.XR.iOS;
using Xunit;

public class PresentationTests : HostTest
{
	/// <summary>
	/// Fixing the language makes localised strings compare as English. Fixing deltaTime at 0.1
	/// means ten frames equal one second of tween time, and every frame count below relies on this.
	/// </summary>
	public PresentationTests() { LocalizationManager.CurrentLanguage = "English"; Time.deltaTime = 0.1f; }

	/// <summary>
	/// Steps the host n frames, one Host.Frame call each. An n of zero or less steps nothing.
	/// </summary>
	static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }

	/// <summary>
	/// Creates a named child of parent, adds a T to it and returns that component so the test can
	/// read it back later.
	/// </summary>
	static T Widget<T>(GameObject parent, string name) where T : Component, new() { return Child(parent, name).AddComponent<T>(); }

	/// <summary>
	/// Builds a living player with the given name, colour and scores. The travelled length is not
	/// on PlayerData: it is a Length float on an FSM attached to a separate path object, so
	/// clearing PlayerPath takes the length away with it.
	/// </summary>
	static PlayerData Player(string name, Color colour, int tiles = 0, int loops = 0, float length = 0)
	{
		PlayerData p = new GameObject(name).AddComponent<PlayerData>();
		p.PlayerName = name;
		p.PlayerCol = colour;
		p.Tiles = tiles;
		p.Loops = loops;
		p.Alive = true;
		p.PlayerPath = new GameObject(name + " Path");
		// Length is the distance the score tests expect to see, for example 87.6 shown as 88 cm.
		p.PlayerPath.AddComponent<PlayMakerFSM>().FsmVariables.Define<FsmFloat>("Length").Value = length;
		return p;
	}

	[Fact]
	public void ARContentManagerFollowsTheCameraAndTheLightEstimate()
	{
		GameObject light = new GameObject("Light");
		Light l = light.AddComponent<Light>();
		Transform board = new GameObject("Board").transform, cam = new GameObject("AR Camera").transform, content = new GameObject("Content Camera").transform;
		content.gameObject.AddComponent<Camera>();
		GameObject manager = new GameObject("AR");
		manager.SetActive(false);
		ARContentManager ar = manager.AddComponent<ARContentManager>();
		ar.mainLight = light; ar.reticle = new GameObject("Reticle").transform; ar.reticleAnchor = new GameObject("Anchor").transform;
		ar.boardAnchor = board; ar.ARCamTracker = new GameObject("Tracker").transform; ar.ARCamera = cam; ar.contentCamera = content;
		manager.SetActive(true);
		// A session frame carrying 2000 and 5500 must give an intensity of 1 and pass the colour
		// temperature of 5500 through unchanged.
		UnityARSessionNativeInterface.RaiseFrame(2000, 5500);
		Assert.Equal(new[] { 1f, 5500f }, new[] { l.intensity, l.colorTemperature });
		// The AR camera at (0.01, 0, 0.02) must put the content camera at (1, 0, 2) under the
		// board, a scale factor of 100.
		cam.position = new Vector3(0.01f, 0, 0.02f);
		Host.Frame();
		Assert.Equal(new Vector3(1, 0, 2), content.localPosition);
		Assert.Equal(board, content.parent);
		Assert.Equal(Matrix4x4.identity, content.GetComponent<Camera>().projectionMatrix);
		// Disabling resets the temperature to 6570 and stops the light from following the session:
		// the later 4000/3000 frame leaves the intensity at 1.
		manager.SetActive(false);
		Assert.Equal(new[] { 1f, 6570f }, new[] { l.intensity, l.colorTemperature });
		UnityARSessionNativeInterface.RaiseFrame(4000, 3000);
		Assert.Equal(1f, l.intensity);
	}

	[Fact]
	public void ARSetCameraMatrixCopiesTheSessionProjection()
	{
		GameObject go = new GameObject("Camera");
		Camera cam = go.AddComponent<Camera>();
		go.AddComponent<ARSetCameraMatrix>();
		Host.Frame();
		Assert.Equal(Matrix4x4.identity, cam.projectionMatrix);
	}

	[Fact]
	public void BoxRollerDropsFadesAndHandsOverToTheGame()
	{
		GameObject intro = new GameObject("Intro"), manager = new GameObject("Game Manager"), shadow = new GameObject("Shadow"), box = new GameObject("Box"), gameCamera = new GameObject("Game Camera"), gameLight = new GameObject("Game Light");
		PlayMakerFSM gm = manager.AddComponent<PlayMakerFSM>();
		shadow.AddComponent<MeshRenderer>();
		gameLight.SetActive(false);
		Material fade = new Material { color = Color.black }, ftb = new Material();
		GameObject fader = new GameObject("Fader"), ftbObject = new GameObject("FTB");
		fader.AddComponent<MeshRenderer>().material = fade;
		ftbObject.AddComponent<MeshRenderer>().sharedMaterial = ftb;
		GameObject sound = new GameObject("Sound");
		sound.AddComponent<AudioSource>();
		BoxRoller roller = Child(intro, "Roller").AddComponent<BoxRoller>();
		roller.Turbo = true; roller.Intro = intro; roller.GameCamera = gameCamera; roller.GameLight = gameLight; roller.GameManager = manager;
		roller.Box = box; roller.Logo = new GameObject("Logo"); roller.Fader = fader; roller.IntroLight = new GameObject("Intro Light"); roller.FTB = ftbObject;
		roller.Squeak = roller.Thud = roller.Thunder = sound; roller.Shadow = shadow;
		roller.Clear = new Color(0, 0, 0, 0); roller.Black = Color.black; roller.ClearBlack = new Color(0, 0, 0, 0);
		// The effects volume is read from this preference, so the spawned sound clone must play at
		// 0.5.
		PlayerPrefs.SetFloat("Vol. Effects", 0.5f);
		Host.Frame();
		Assert.False(gameCamera.activeSelf);
		Assert.Equal(0.5f, GameObject.Find("Sound(Clone)").GetComponent<AudioSource>().volume);
		Frames(11);
		// After twelve frames the game manager has received only Check DL, the shadow has been
		// destroyed and the roller rests at its landing position.
		Assert.Equal(new[] { "Check DL" }, gm.Events);
		Assert.True(shadow == null);
		Assert.Equal(new Vector3(1.378967f, 0.052382f, -1.769681f), roller.transform.localPosition);
		Frames(60);
		// Sixty frames later the fader material is fully transparent.
		Assert.Equal(0f, fade.color.a, 3);
		Frames(25);
		// Twenty-five frames later the box is gone and the game camera and game light are both
		// active.
		Assert.True(box == null);
		Assert.True(gameCamera.activeSelf && gameLight.activeSelf);
		Frames(25);
		// After the last twenty-five frames the intro object itself is destroyed and the FTB
		// renderer's material is clear.
		Assert.True(intro == null);
		Assert.True(ftbObject.GetComponent<Renderer>().material.color == new Color(0, 0, 0, 0));
	}

	[Fact]
	public void BuildMessageChoosesTheTextAndFirstName()
	{
		PlayMakerFSM fsm = Fsm("Online Manager");
		List(fsm.gameObject, "Selected Names", "Ann Lee", "Bo", "Cy");
		BuildMessage invite = new BuildMessage { messageType = type.invite, index = 2, message = new FsmString() };
		BuildMessage pass = new BuildMessage { messageType = type.pass, index = 0, message = new FsmString() };
		BuildMessage newcomer = new BuildMessage { messageType = type.invite, index = 1, message = new FsmString() };
		Run(fsm, invite, pass, newcomer);
		Assert.Equal("Ann has taken their turn. Your move!", invite.message.Value);
		Assert.Equal("Ann has passed. Your move!", pass.message.Value);
		Assert.Equal("A friend wants to play a game with you!", newcomer.message.Value);
	}

	[Fact]
	public void CameraShakeShakesTheMainCameraOrLogsWithoutOne()
	{
		// The first shake runs before any camera is tagged MainCamera, so it only logs.
		var logs = Logs();
		Run(new CameraShake { duration = 0.5f, speed = 1f, magnitude = 1f });
		Assert.Equal(new[] { "No shakes for you!" }, logs);
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<PerlinShake>();
		Run(new CameraShake { duration = 0.5f, speed = 1f, magnitude = 1f });
		Host.Frame();
		Assert.NotEqual(Vector3.zero, cam.transform.localPosition);
		// At 0.1 s into the 0.5 s shake the camera has moved. Six frames later, 0.7 s in, it is
		// back at the origin.
		Frames(6);
		Assert.Equal(Vector3.zero, cam.transform.localPosition);
	}

	[Fact]
	public void ExplodeStoneHidesTheStoneAndSendsItsEvent()
	{
		GameObject stone = new GameObject("Stone - Red");
		stone.AddComponent<MeshRenderer>();
		stone.AddComponent<MeshExploder>();
		PlayMakerFSM fsm = Run(new ExplodeStone { targetObject = stone, sendEvent = new FsmEvent("BOOM") });
		Assert.False(stone.GetComponent<MeshRenderer>().enabled);
		Assert.NotNull(GameObject.Find("Stone - Red Fragments"));
		Assert.Equal(new[] { "BOOM" }, fsm.Events);
	}

	[Fact]
	public void ExplodeStoneAdvancedTweensTheExplosionThenCleansUp()
	{
		GameObject stone = new GameObject("Stone - Blue"), next = new GameObject("Stone - Red");
		foreach (GameObject s in new[] { stone, next }) { s.AddComponent<MeshRenderer>(); s.AddComponent<AdvancedExploder>(); }
		ExplodeStoneAdvanced explode = new ExplodeStoneAdvanced { targetObject = stone, ID = "Boom", start = 0f, end = 2f, duration = 1f, delay = 0f, autoStart = true, smooth = false, autoDestruct = true, autoDestroy = true, reappear = true, sendEvent = new FsmEvent("DONE") };
		PlayMakerFSM fsm = Run(explode);
		AdvancedExplosion blast = GameObject.Find("Stone - Blue Explosion").GetComponent<AdvancedExplosion>();
		Assert.False(stone.GetComponent<MeshRenderer>().enabled);
		Frames(5);
		Assert.Equal(1.5f, blast.explosionTime, 3);
		Assert.Empty(fsm.Events);
		// The second stone's blast is only 0.6 s into its one-second run, so that stone is still
		// hidden and only the first run has sent DONE. The first blast has finished, been
		// destroyed and had its stone shown again.
		explode.targetObject = next;
		Run(fsm, explode);
		Frames(6);
		Assert.Equal(new[] { "DONE" }, fsm.Events);
		Assert.True(blast == null);
		Assert.Equal(new[] { true, false }, new[] { stone.GetComponent<MeshRenderer>().enabled, next.GetComponent<MeshRenderer>().enabled });
	}

	[Fact]
	public void GUISlideShowsAPanelOrTellsItToLeave()
	{
		GameObject panel = new GameObject("Panel");
		PlayMakerFSM panelFsm = panel.AddComponent<PlayMakerFSM>();
		panel.SetActive(false);
		Run(new GUISlide { GUIObject = panel, direction = GUIDirection.In });
		Assert.True(panel.activeSelf);
		Run(new GUISlide { GUIObject = panel, direction = GUIDirection.Out });
		Assert.Equal(new[] { "OUT" }, panelFsm.Events);
	}

	[Fact]
	public void HamburgerScreenSnapsTheScreenOnce()
	{
		Screen.width = 64; Screen.height = 48;
		UITexture target = new GameObject("Snapshot").AddComponent<UITexture>();
		HamburgerScreen snapper = new GameObject("Camera").AddComponent<HamburgerScreen>();
		snapper.gameObject.AddComponent<Camera>();
		snapper.TextureObject = target.gameObject;
		Host.Frame();
		Assert.Null(target.mainTexture);
		snapper.snap = true;
		Host.Frame();
		Assert.Equal(new[] { 64, 48 }, new[] { target.mainTexture.width, target.mainTexture.height });
		Assert.False(snapper.snap);
		Texture first = target.mainTexture;
		snapper.snap = true;
		Host.Frame();
		Assert.True(first == null && target.mainTexture != null);
	}

	[Fact]
	public void MoveLoopsCountsLoopsOnThePathAndTheirOwners()
	{
		PlayMakerFSM ai = Fsm("AI");
		MoveBank bank = ai.gameObject.AddComponent<MoveBank>();
		GameObject player = new GameObject("Player 1"), path = new GameObject("Path");
		path.AddComponent<CurvySpline>();
		Child(path, "CP0").transform.position = new Vector3(0, 0, 0);
		Child(path, "CP1").transform.position = new Vector3(10, 0, 0);
		GameObject tile = new GameObject("Tile");
		foreach (var node in new[] { ("Loop Node", 3f, 0.3f), ("Loop Node", 5f, 2f), ("Multi Node", 7f, 0f) })
		{
			GameObject n = Child(tile, node.Item1);
			n.transform.position = new Vector3(node.Item2, 0, node.Item3);
			PlayMakerFSM f = n.AddComponent<PlayMakerFSM>();
			f.FsmName = node.Item1;
			foreach (string owner in new[] { "Owner", "Owner01", "Owner02", "Owner03" }) f.FsmVariables.Define<FsmGameObject>(owner);
			f.FsmVariables.GetFsmGameObject("Owner01").Value = player;
		}
		MoveLoops count = new MoveLoops { tileObject = tile, playerObject = player, pathObject = path, secondTile = false, loops = 0, freeLoops = 0, ownedLoops = 0 };
		Run(ai, count);
		// The first run reports 4 loops, 3 free and 1 owned, and records two new loops on the AI's
		// MoveBank.
		Assert.Equal(new[] { 4, 3, 1 }, new[] { count.loops.Value, count.freeLoops.Value, count.ownedLoops.Value });
		Assert.Equal(2, bank.newLoops.Count);
		// A second run over the same tile keeps the loop and free counts but reports 4 owned, so
		// the result depends on earlier runs.
		Run(ai, count);
		Assert.Equal(new[] { 4, 3, 4 }, new[] { count.loops.Value, count.freeLoops.Value, count.ownedLoops.Value });
	}

	[Fact]
	public void MoveScrollerAndResetScrollerMoveTheContent()
	{
		UIScrollView view = new GameObject("Scroll View").AddComponent<UIScrollView>();
		view.transform.localPosition = new Vector3(0, 10, 0);
		PlayMakerFSM fsm = Fsm();
		fsm.EnterState(new MoveScroller { targetObject = view.gameObject, targetPosition = new Vector3(0, -5, 0), everyFrame = true });
		Frames(2);
		Assert.Equal(new Vector3(0, -5, 0), view.transform.localPosition);
		Run(fsm, new ResetScroller { targetObject = view.gameObject, everyFrame = false });
		Assert.Equal(new Vector3(0, 10, 0), view.transform.localPosition);
	}

	[Fact]
	public void NativeDeclineTextNamesWhoLeft()
	{
		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		Run(new NativeDeclineText { declinee = "Bo", labelObject = label.gameObject, midGame = true });
		Assert.Equal("Bo has left the game.", label.text);
		Run(new NativeDeclineText { declinee = "Cy", labelObject = label.gameObject, midGame = false });
		Assert.Equal("[0082b3]Cy[-] declined the game.", label.text);
	}

	[Fact]
	public void PositionTweenMovesFromStartToEndThenSendsItsEvent()
	{
		GameObject tile = new GameObject("Tile");
		MeshRenderer mesh = tile.AddComponent<MeshRenderer>();
		PlayMakerFSM target = Fsm("Target");
		PositionTween move = new PositionTween { targetObject = tile, ID = "Deal", setStart = true, start = new Vector3(0, 0, 0), end = new Vector3(4, 0, 8), local = true, duration = 1f, delay = 0.5f, autoStart = true, smooth = false, relative = false, turboFactor = 2f, enableShadowControl = true, shadowAtStart = false, shadowAtEnd = true, autoDestruct = true, sendEvent = new FsmEvent("LANDED"), eventTarget = new FsmEventTarget { target = FsmEventTarget.EventTarget.GameObject, gameObject = Target(target.gameObject) } };
		Run(move);
		Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, mesh.shadowCastingMode);
		Frames(5);
		Assert.Equal(new Vector3(3, 0, 6), tile.transform.localPosition);
		Assert.Empty(target.Events);
		Frames(3);
		Assert.Equal(new Vector3(4, 0, 8), tile.transform.localPosition);
		Assert.Equal(new[] { "LANDED" }, target.Events);
		Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.On, mesh.shadowCastingMode);
		Assert.Equal(tile, HutongGames.PlayMaker.Fsm.EventData.GameObjectData);
	}

	[Fact]
	public void PositionTweenWaitsForPlayWhenNotAutoStarted()
	{
		GameObject tile = new GameObject("Tile");
		PositionTween move = new PositionTween { targetObject = tile, ID = "Later", setStart = false, end = new Vector3(1, 0, 0), local = false, duration = 0.2f, delay = 0f, autoStart = false, smooth = true, smoothtype = EaseType.EaseOutCubic, relative = true, turboFactor = 1f, enableShadowControl = false, shadowAtEnd = false, autoDestruct = true };
		tile.transform.position = new Vector3(2, 0, 0);
		Run(move);
		Frames(3);
		Assert.Equal(new Vector3(2, 0, 0), tile.transform.position);
		HOTween.Play("Later");
		Frames(3);
		Assert.Equal(new Vector3(3, 0, 0), tile.transform.position);
	}

	[Fact]
	public void NGUIColourAndTextureTweensFadeThenDisable()
	{
		UISprite sprite = new GameObject("Sprite").AddComponent<UISprite>(), next = new GameObject("Next").AddComponent<UISprite>();
		UITexture texture = new GameObject("Texture").AddComponent<UITexture>();
		NGUIColourTween fadeSprite = new NGUIColourTween { targetObject = sprite.gameObject, ID = "A", start = Color.white, end = Color.black, duration = 0.4f, delay = 0f, autoStart = true, smooth = false, autoDestruct = true, autoDisable = true, sendEvent = new FsmEvent("FADED") };
		NGUITextureTween fadeTexture = new NGUITextureTween { targetObject = texture.gameObject, ID = "B", start = Color.black, end = Color.red, duration = 0.4f, delay = 0f, autoStart = true, smooth = false, autoDestruct = true, autoDisable = false, sendEvent = new FsmEvent("SHOWN") };
		PlayMakerFSM fsm = Run(fadeSprite, fadeTexture);
		Frames(2);
		Assert.Equal(new Color(0.25f, 0.25f, 0.25f), sprite.color);
		fadeSprite.targetObject = next.gameObject;
		// Three more frames finish the first sprite and the texture. The second sprite is only 0.3
		// s into 0.4 s, so FADED arrives once and Next is still active. autoDisable hides only the
		// finished sprite, not the texture.
		Run(fsm, fadeSprite);
		Frames(3);
		Assert.Equal(new object[] { Color.black, Color.red, false, true, true }, new object[] { sprite.color, texture.color, sprite.gameObject.activeSelf, texture.gameObject.activeSelf, next.gameObject.activeSelf });
		Assert.Equal(new[] { "FADED", "SHOWN" }, fsm.Events);
	}

	[Fact]
	public void NGUISetRectSetsThePanelsClipping()
	{
		UIPanel panel = new GameObject("Panel").AddComponent<UIPanel>();
		Run(new NGUISetRect { targetPanel = panel.gameObject, x = 1f, y = 2f, width = 300f, height = 200f });
		Assert.Equal(new[] { 1f, 2f, 300f, 200f }, new[] { panel.x, panel.y, panel.width, panel.height });
	}

	[Fact]
	public void UpdateAITextNamesThePlayerInColourWithALevelLine()
	{
		GameObject panel = new GameObject("Panel");
		UILabel label = Widget<UILabel>(panel, "Label - AI");
		PlayerData p = Player("Ann", Color.red);
		p.AI = AIType.Hard;
		Run(new UpdateAIText { currentPlayer = p.gameObject, panelObject = panel });
		string[] lines = Enumerable.Range(1, 4).Select(i => "[666666][FF0000]Ann[-] " + ScriptLocalization.Get("Hard" + i) + "[-]").ToArray();
		Assert.Contains(label.text, lines);
	}

	[Fact]
	public void UpdateConcedeAndRetireTextPickOneOfTheirLines()
	{
		GameObject concede = new GameObject("Concede"), retire = new GameObject("Retire");
		UILabel c = Widget<UILabel>(concede, "Label - Message"), r = Widget<UILabel>(retire, "Label - Message");
		Run(new UpdateConcedeText { panelObject = concede }, new UpdateRetireText { panelObject = retire });
		Assert.Contains(c.text, new[] { "Concede_01", "Concede_02", "Concede_03" }.Select(ScriptLocalization.Get));
		Assert.Contains(r.text, new[] { "Retire_01", "Retire_02", "Retire_03" }.Select(ScriptLocalization.Get));
	}

	[Fact]
	public void UpdateDeclineTextJoinsAllButTheLastDeclinee()
	{
		PlayMakerFSM fsm = Fsm("Online Manager");
		List(fsm.gameObject, "Selected Names", "Ann", "Bo", "Cy", "Di");
		List(fsm.gameObject, "Declinees", 0, 2, 3);
		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		Run(new UpdateDeclineText { managerObject = fsm.gameObject, labelObject = label.gameObject });
		Assert.Equal("[0082b3]Ann[-],[0082b3] Cy[-] and [0082b3]Di[-] declined the game.", label.text);
	}

	[Fact]
	public void UpdateEliminationTabColoursTheText()
	{
		UILabel label = new GameObject("Tab").AddComponent<UILabel>();
		FsmVariables.GlobalVariables.Define<FsmGameObject>("Localisation Manager");
		Run(new UpdateEliminationTab { PlayerObject = Player("Bo", new Color(0, 0.5f, 1)).gameObject, labelObject = label.gameObject });
		Assert.Equal("[0080FF]has been eliminated!", label.text);
	}

	static GameObject EndPanel()
	{
		GameObject panel = new GameObject("Game Over");
		foreach (string n in new[] { "Label - Message", "Label - Title", "Label - Multiplayer" }) Widget<UILabel>(panel, n);
		Widget<UISprite>(Child(panel, "Player Icon"), "Background");
		Widget<UISprite>(panel, "Player Photo");
		return panel;
	}

	/// <summary>
	/// Reads the text of a direct child label. It throws if no child has that name, since Find then
	/// returns null.
	/// </summary>
	static string Text(GameObject panel, string label) { return panel.transform.Find(label).GetComponent<UILabel>().text; }

	[Fact]
	public void UpdateGameEndTextSumsUpASoloGame()
	{
		PlayMakerFSM fsm = Fsm("Game Manager");
		PlayerData p = Player("Ann", Color.red, tiles: 12, loops: 1, length: 87.6f);
		List(fsm.gameObject, "Ranking", p.gameObject);
		GameObject panel = EndPanel();
		Run(fsm, new UpdateGameEndText { playerObject = p.gameObject, panelObject = panel, gameMode = "Single Player", winCondition = "Last", reference = "Ranking" });
		Assert.Equal("[666666]Good going!", Text(panel, "Label - Title"));
		Assert.Equal("[666666]You placed [0082b3]12 tiles[-],\nand travelled [0082b3]88 cm[-]\nand completing [0082b3]1 loop[-].[-]", Text(panel, "Label - Message"));
	}

	[Fact]
	public void UpdateGameEndTextListsJointWinners()
	{
		PlayMakerFSM fsm = Fsm("Game Manager");
		PlayerData a = Player("Ann", Color.red), b = Player("Bo", Color.black);
		List(fsm.gameObject, "Ranking", a.gameObject, b.gameObject);
		GameObject panel = EndPanel();
		Run(fsm, new UpdateGameEndText { playerObject = a.gameObject, panelObject = panel, gameMode = "Multiplayer", winCondition = "Last", reference = "Ranking" });
		Assert.Equal("[666666]It's a tie![-]", Text(panel, "Label - Title"));
		Assert.Equal("[666666][FF0000]Ann[-] and [666666][000000]Bo[-]\nare joint winners![-]", Text(panel, "Label - Message"));
		// A player with no path has travelled nothing, as the leader has here.
		b.PlayerPath = null;
		Run(fsm, new UpdateGameEndText { playerObject = a.gameObject, panelObject = panel, gameMode = "Multiplayer", winCondition = "Longest", reference = "Ranking" });
		Assert.Equal("[666666]It's a tie![-]", Text(panel, "Label - Title"));
	}

	[Fact]
	public void SetLanguageAndUpdateLabelShowTheTermInTheLanguage()
	{
		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		UpdateLabel update = new UpdateLabel { labelObject = label.gameObject, localistationKey = "MPT8a" };
		Run(new setLanguage { language = "German" }, update);
		Assert.Equal("zurückgelegt", label.text);
		setLanguage reset = new setLanguage();
		reset.Reset();
		Run(reset, update);
		Assert.Equal("along the path", label.text);
	}

	[Fact]
	public void UpdateMultiplayerFillsASlotPerPlayerAndSizesThePanel()
	{
		PlayMakerFSM fsm = Fsm("Game Manager");
		PlayerData a = Player("Ann", Color.red, length: 40.4f), b = Player("Bo", Color.black, length: 12f);
		b.GotPicture = true;
		List(fsm.gameObject, "Ranking", a.gameObject, b.gameObject);
		GameObject slider = new GameObject("Slider");
		UISprite background = slider.AddComponent<UISprite>();
		GameObject panel = Child(slider, "Panel");
		for (int i = 1; i <= 8; i++)
		{
			GameObject icon = Child(panel, "Icon - Player " + i);
			icon.AddComponent<UISprite>();
			Widget<UISprite>(icon, "Background");
			Widget<UILabel>(icon, "Label");
		}
		GameObject gui = new GameObject("GUI Atlas"), faces = new GameObject("Player Atlas");
		UIAtlas guiAtlas = gui.AddComponent<UIAtlas>(), faceAtlas = faces.AddComponent<UIAtlas>();
		Run(fsm, new UpdateMultiplayer { panelObject = panel, winCondition = "Longest", reference = "Ranking", GUIAtlas = gui, playerAtlas = faces });
		Transform first = panel.transform.GetChild(0), second = panel.transform.GetChild(1);
		Assert.Equal("[666666][FF0000]Ann[-]\n40 travelled[-]", first.Find("Label").GetComponent<UILabel>().text);
		Assert.Equal(new Color(1, 0.5f, 0.5f), first.Find("Background").GetComponent<UISprite>().color);
		// Bo has a picture, so his icon uses the player atlas with his name as the sprite and
		// hides its background. Ann has none and keeps the GUI atlas.
		Assert.Equal(new object[] { faceAtlas, "Bo", false }, new object[] { second.GetComponent<UISprite>().atlas, second.GetComponent<UISprite>().spriteName, second.Find("Background").gameObject.activeSelf });
		Assert.Equal(guiAtlas, first.GetComponent<UISprite>().atlas);
		// Unused slots are hidden. The slider height is 96 per shown player plus 16 and 84, here 2
		// × 96 + 100 = 292.
		Assert.False(panel.transform.GetChild(2).gameObject.activeSelf);
		Assert.Equal(2 * 96 + 16 + 84, background.height);
	}

	[Fact]
	public void UpdateOnlineBoardSlotShowsTheScoreOfTheMode()
	{
		UILabel label = new GameObject("Slot").AddComponent<UILabel>();
		PlayerData p = Player("Cy", Color.white, tiles: 1, loops: 1, length: 7);
		UpdateOnlineBoardSlot slot = new UpdateOnlineBoardSlot { labelObject = label.gameObject, playerObject = p.gameObject, winCondition = "Most" };
		Run(slot);
		Assert.Equal("[FFFFFF]Cy[-]\n[666666]1 loop[-]", label.text);
		slot.winCondition = "Last";
		p.Tiles = 5;
		Run(slot);
		Assert.Equal("[FFFFFF]Cy[-]\n[666666]5 tiles placed[-]", label.text);
		slot.winCondition = "Longest";
		Run(slot);
		Assert.Equal("[FFFFFF]Cy[-]\n[666666]7 travelled[-]", label.text);
	}

	[Theory]
	[InlineData(90f, 9f, 0f, "Down", 1, 2)]
	[InlineData(270f, 9f, 4f, "Up", 3, 1)]
	public void UpdatePlayerStoneDataReadsFacingAndGridCell(float yaw, float x, float z, string facing, int cellX, int cellY)
	{
		PlayerData p = Player("Ann", Color.red);
		p.PlayerStone = new GameObject("Stone - Red");
		p.PlayerStone.transform.position = new Vector3(x, 0, z);
		p.PlayerStone.transform.eulerAngles = new Vector3(0, yaw, 0);
		Run(new UpdatePlayerStoneData { player = p.gameObject, board = new GameObject("Board"), origin = new Vector3(10, 0, 0), gridSize = 2f });
		Assert.Equal(new object[] { facing, cellX, cellY }, new object[] { p.PlayerStoneFacing, p.PlayerStoneX, p.PlayerStoneY });
	}

	[Fact]
	public void UpdateScoreboardSlotWritesNameAndScore()
	{
		UILabel label = new GameObject("Slot").AddComponent<UILabel>();
		Run(new UpdateScoreboardSlot { labelObject = label.gameObject, name = "Di", score = "321" });
		Assert.Equal("[666666]Di[-]\n[0082b3]321cm[-]", label.text);
	}

	[Fact]
	public void UpdateTrailColourFollowsTheColourEveryFrame()
	{
		TimedTrailRenderer trail = new GameObject("Trail").AddComponent<TimedTrailRenderer>();
		FsmColor colour = Color.red;
		Fsm().EnterState(new UpdateTrailColour { targetObject = trail.gameObject, colour = colour, everyFrame = true });
		Assert.Equal(Color.red, trail.trailColor);
		colour.Value = Color.black;
		Host.Frame();
		Assert.Equal(Color.black, trail.trailColor);
	}

	[Fact]
	public void DecodeSplitFindsThePathAndTheDistanceAlongIt()
	{
		GameObject path = new GameObject("Path037") { tag = "Path" };
		path.AddComponent<CurvySpline>();
		Child(path, "CP0").transform.position = Vector3.zero;
		Child(path, "CP1").transform.position = new Vector3(0, 0, 6);
		Child(path, "CP2").transform.position = new Vector3(8, 0, 6);
		decodeSplit split = new decodeSplit { theSplit = base64.encodeFull("37").PadLeft(2, '0') + "w", theSpline = new FsmGameObject(), theDistance = new FsmFloat() };
		// A split that matches no path gives a null spline and a zero distance, overwriting the 5
		// the action started with.
		decodeSplit missing = new decodeSplit { theSplit = "zzw", theSpline = new FsmGameObject(), theDistance = 5f };
		Run(split, missing);
		Assert.Equal(path, split.theSpline.Value);
		Assert.Equal(14f * 32 / 64, split.theDistance.Value, 4);
		Assert.Equal(new object[] { null, 0f }, new object[] { missing.theSpline.Value, missing.theDistance.Value });
		// Reusing an already-decoded action with such a split also clears its earlier result.
		split.theSplit = "zzw";
		Run(split);
		Assert.Equal(new object[] { null, 0f }, new object[] { split.theSpline.Value, split.theDistance.Value });
	}

	[Fact]
	public void SetLocalizationKeySetsTheTermOrLogs()
	{
		var logs = Logs();
		Localize loc = new GameObject("Label").AddComponent<Localize>();
		Run(new setLocalizationKey { targetObject = loc.gameObject, key = "Winner" }, new setLocalizationKey { targetObject = new GameObject("Plain"), key = "Winner" });
		Assert.Equal("Winner", loc.Term);
		Assert.Equal(new[] { "Set Loc. Key Error!" }, logs);
	}

	[Fact]
	public void TrackWorldObjectAndWorldToScreenPlaceOnTheUIRoot()
	{
		Screen.width = 1920; Screen.height = 1080;
		new GameObject("UI Root").AddComponent<UIRoot>().manualHeight = 540;
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>().fieldOfView = 90;
		GameObject stone = new GameObject("Stone"), marker = new GameObject("Marker");
		stone.transform.position = new Vector3(5, 0, 10);
		worldToScreen point = new worldToScreen { worldPoint = new Vector3(0, 5, 10), screenPoint = new FsmVector3() };
		Run(stone.AddComponent<PlayMakerFSM>(), new trackWorldObject { screenObject = marker, everyFrame = false }, point);
		Assert.Equal(new Vector3(5f / (10 * 1920f / 1080) * 480, 0, 0), marker.transform.localPosition);
		Assert.Equal(new Vector3(0, 270 * 0.5f, 0), point.screenPoint.Value);
	}
}
