using System;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class FoundationTests : HostTest
{
	[Fact]
	public void BurnableRampsTheShaderThenResetsWhenBurnt()
	{
		GameObject go = new GameObject("Crate");
		AudioSource sound = go.AddComponent<AudioSource>();
		Material mat = go.AddComponent<MeshRenderer>().material;
		Burnable burn = go.AddComponent<Burnable>();
		Host.Frame();
		burn.BurnIt();
		Assert.True(sound.isPlaying);
		Time.deltaTime = 0.1f;
		for (int i = 0; i < 40 && burn.CurrentState == Burnable.State.Burning; i++) Host.Frame();
		Assert.Equal(Burnable.State.Burnt, burn.CurrentState);
		Assert.True(mat.GetFloat("_Burn") >= 0.995f);
		burn.BurnIt();
		Assert.Equal(Burnable.State.Ready, burn.CurrentState);
		Assert.Equal(0f, mat.GetFloat("_Burn"));
	}

	[Fact]
	public void CheckDragonStatusFindsTheHolderAndSlot()
	{
		GameObject dragon = new GameObject("Dragon"), p1 = new GameObject("P1"), p2 = new GameObject("P2");
		List(p1, "Tiles", new GameObject("T1"));
		List(p2, "Tiles", new GameObject("T2"), dragon);
		PlayMakerFSM fsm = Fsm("Game Manager");
		List(fsm.gameObject, "Players", p1, p2);
		CheckDragonStatus check = new CheckDragonStatus { dragonTile = dragon, reference = "Players", dragonHolder = new FsmGameObject(), dragonHolderIndex = new FsmInt(), dragonHolderSlot = new FsmInt(), dragonTileOut = new FsmBool() };
		Run(fsm, check);
		Assert.Equal(p2, check.dragonHolder.Value);
		Assert.Equal(1, check.dragonHolderIndex.Value);
		Assert.Equal(1, check.dragonHolderSlot.Value);
		Assert.True(check.dragonTileOut.Value);

		check.dragonTile = new GameObject("Loose");
		Run(fsm, check);
		Assert.Null(check.dragonHolder.Value);
		Assert.False(check.dragonTileOut.Value);
	}

	[Fact]
	public void CloneTextureCopiesAndDestroyTextureReleasesIt()
	{
		Texture2D source = new Texture2D(4, 2) { name = "Avatar" };
		source.SetPixel(1, 1, Color.red);
		CloneTexture clone = new CloneTexture { sourceTexture = new FsmTexture { Value = source }, targetTexture = new FsmTexture() };
		Run(clone);
		Texture2D copy = (Texture2D)clone.targetTexture.Value;
		Assert.NotSame(source, copy);
		Assert.Equal(Color.red, copy.GetPixel(1, 1));

		DestroyTexture destroy = new DestroyTexture { targetTexture = clone.targetTexture };
		Fsm().EnterState(destroy);
		Assert.True(copy != null);
		Host.Frame();
		Assert.True(copy == null);
		Assert.True(source != null);
	}

	[Fact]
	public void ColourToHexRoundsEachChannel()
	{
		ColourToHex hex = new ColourToHex { colourIn = new Color(1f, 0.5f, 0.2f, 0.1f), stringOut = new FsmString() };
		Run(hex);
		Assert.Equal("[FF8033]", hex.stringOut.Value);
	}

	[Theory]
	[InlineData(-90f, "Up")]
	[InlineData(45f, "Down")]
	[InlineData(180f, "Left")]
	[InlineData(710f, "Right")]
	public void ConvertStoneAngleReadsTheNormalisedYaw(float yaw, string expected)
	{
		GameObject board = new GameObject("Stones");
		board.transform.localEulerAngles = new Vector3(0, 0, 0);
		GameObject stone = Child(board, "Stone");
		stone.transform.eulerAngles = new Vector3(0, yaw, 0);
		ConvertStoneAngle convert = new ConvertStoneAngle { stone = stone, direction = new FsmString() };
		Run(convert);
		Assert.Equal(expected, convert.direction.Value);
	}

	[Fact]
	public void ConvertStoneDirectionStepsOneCell()
	{
		ConvertStoneDirection up = new ConvertStoneDirection { direction = "Up", xPosition = 3, yPosition = 3 };
		ConvertStoneDirection other = new ConvertStoneDirection { direction = "left", xPosition = 3, yPosition = 3 };
		Run(up, other);
		Assert.Equal(new[] { 3, 4, 3, 3 }, new[] { up.xPosition.Value, up.yPosition.Value, other.xPosition.Value, other.yPosition.Value });
	}

	[Fact]
	public void DeactivateByTagSkipsOthersAndThrowsOnAnUnknownTag()
	{
		GameObject a = new GameObject("A") { tag = "Hint" }, b = new GameObject("B");
		Run(new DeactivateByTag { tag = "Hint" });
		Assert.False(a.activeSelf);
		Assert.True(b.activeSelf);
		Assert.Throws<UnityException>(() => Fsm().EnterState(new DeactivateByTag { tag = "Nothing" }));
	}

	[Fact]
	public void DealSplineSelectorPicksTheSplineForDeckAndSlot()
	{
		GameObject splines = new GameObject("Splines");
		Child(splines, "Deal Spline 1 B");
		GameObject wanted = Child(splines, "Deal Spline 1 A");
		DealSplineSelector select = new DealSplineSelector { deckObject = new GameObject("Deck 1"), slotObject = new GameObject("SlotA"), parentObject = splines, resultObject = new FsmGameObject() };
		Run(select);
		Assert.Equal(wanted, select.resultObject.Value);
	}

	[Fact]
	public void DestroyAllChildrenRemovesTaggedChildrenAtTheEndOfTheFrame()
	{
		GameObject parent = new GameObject("Hand");
		GameObject tagged = Child(parent, "Tile"), kept = Child(parent, "Label");
		tagged.tag = "Tile";
		Fsm().EnterState(new DestroyAllChildren { theParent = parent, withTag = "Tile" });
		Assert.Equal(2, parent.transform.childCount);
		Host.Frame();
		Assert.Equal(kept.transform, parent.transform.GetChild(0));
		Assert.Equal(1, parent.transform.childCount);
		Run(new DestroyAllChildren { theParent = parent, withTag = new FsmString { Value = null } });
		Host.Frame();
		Assert.Equal(0, parent.transform.childCount);
	}

	[Fact]
	public void DumpVariablesListsStringsIntsAndBools()
	{
		PlayMakerFSM manager = Fsm("Board");
		manager.FsmName = "Game Manager";
		manager.FsmVariables.Define<FsmString>("Win Condition").Value = "Last";
		manager.FsmVariables.Define<FsmInt>("Player Count").Value = 3;
		manager.FsmVariables.Define<FsmBool>("Online").Value = true;
		DumpVariables dump = new DumpVariables { mainName = "Game Manager", debugString = new FsmString() };
		Run(manager, dump);
		Assert.Equal("Game Manager Variables<br>----------------<br>STRINGS<br>Win Condition = Last<br>INTEGERS<br>Player Count = 3<br>BOOLEANS<br>Online = True<br>----------------<br>", dump.debugString.Value);
	}

	[Fact]
	public void EventBridgeBroadcastsApplicationEvents()
	{
		PlayMakerFSM listener = Fsm("UI");
		GameObject app = new GameObject("App");
		app.AddComponent<EventBridge>();
		app.SendMessage("OnApplicationPause", true);
		app.SendMessage("OnApplicationFocus", false);
		app.SendMessage("OnApplicationQuit", null);
		Assert.Equal(new[] { "APP PAUSED", "APP UNFOCUSSED", "APP QUIT" }, listener.Events);
	}

	[Fact]
	public void GameObjectIsActiveReadsTheObjectsOwnFlag()
	{
		GameObject parent = new GameObject("Panel");
		GameObject child = Child(parent, "Button");
		parent.SetActive(false);
		GameObjectIsActive test = new GameObjectIsActive { gameObject = Target(child), trueEvent = new FsmEvent("YES"), falseEvent = new FsmEvent("NO"), storeResult = new FsmBool() };
		PlayMakerFSM fsm = Run(test);
		Assert.True(test.storeResult.Value);
		child.SetActive(false);
		Run(fsm, test);
		Assert.Equal(new[] { "YES", "NO" }, fsm.Events);
	}

	[Fact]
	public void GarbageManCollectsEveryFifteenthFrame()
	{
		new GameObject("GC").AddComponent<GarbageMan>();
		int before = GC.CollectionCount(2);
		for (int i = 0; i < 15; i++) Host.Frame();
		Assert.True(GC.CollectionCount(2) > before);
	}

	[Fact]
	public void GenerateGUIDGivesSecondsOfTheYearOrThreeDigits()
	{
		GenerateGUID full = new GenerateGUID { GUID = new FsmString(), shortGUID = false };
		GenerateGUID shortId = new GenerateGUID { GUID = new FsmString(), shortGUID = true };
		Run(full, shortId);
		double seconds = (DateTime.Now - new DateTime(DateTime.Now.Year, 1, 1)).TotalSeconds;
		Assert.Matches("^[0-9]{12}$", full.GUID.Value);
		Assert.InRange(int.Parse(full.GUID.Value.Substring(0, 8)), seconds - 5, seconds + 1);
		Assert.Matches("^[0-9]{3}$", shortId.GUID.Value);
	}

	[Fact]
	public void NativeMoveTimeStampsGiveTheWaitInHours()
	{
		GetNativeMoveTime stamp = new GetNativeMoveTime { timeStamp = new FsmString() };
		Run(stamp);
		Assert.Matches("^[0-9]{12}$", stamp.timeStamp.Value);
		DateTime earlier = DateTime.UtcNow.AddHours(-5);
		GetNativeMoveWait now = new GetNativeMoveWait { timeStamp = stamp.timeStamp, timeDifference = 9 };
		GetNativeMoveWait wait = new GetNativeMoveWait { timeStamp = earlier.ToString("HHmmddMMyyyy"), timeDifference = new FsmInt() };
		GetNativeMoveWait broken = new GetNativeMoveWait { timeStamp = "99", timeDifference = 9 };
		Run(now, wait, broken);
		Assert.Equal(new[] { 0, 5, 0 }, new[] { now.timeDifference.Value, wait.timeDifference.Value, broken.timeDifference.Value });
	}

	[Fact]
	public void GlassSwitcherHidesOnWeakDevicesAfterTheFirstEnable()
	{
		GameObject glass = new GameObject("Glass"), other = new GameObject("Glass 2");
		GlassSwitcher switcher = glass.AddComponent<GlassSwitcher>();
		GlassSwitcher otherSwitcher = other.AddComponent<GlassSwitcher>();
		Assert.True(glass.activeSelf);
		glass.SetActive(false);
		other.SetActive(false);
		FsmVariables.GlobalVariables.Define<FsmBool>("DeviceIsShite").Value = true;
		glass.SetActive(true);
		Assert.False(glass.activeSelf);
		FsmVariables.GlobalVariables.Define<FsmBool>("DeviceIsShite").Value = false;
		other.SetActive(true);
		Assert.True(other.activeSelf);
		Assert.False(otherSwitcher.enabled);
	}

	[Fact]
	public void LoadingScreenScalesTheBarWithLoadProgress()
	{
		Screen.width = 1600;
		Screen.height = 900;
		GameObject bar = new GameObject("Bar");
		LoadingScreen screen = new GameObject("Loader").AddComponent<LoadingScreen>();
		screen.LoadingBar = bar;
		Host.Frame();
		Assert.Equal(0f, bar.transform.localScale.x);
		Host.Frame();
		Assert.Equal(1600f / 900f * screen.AspectMod, bar.transform.localScale.x, 4);
	}

	[Fact]
	public void LoopNodeDataBuildsItsIdFromParentAndPosition()
	{
		GameObject tile = new GameObject("Tile 03");
		GameObject node = Child(tile, "Node"), multi = Child(tile, "Multi Node");
		node.transform.localPosition = new Vector3(0.5f, 0, -0.2f);
		Assert.Equal("03(05,-02)", node.AddComponent<LoopNodeData>().NodeID);
		Assert.Equal("Multi", multi.AddComponent<LoopNodeData>().NodeID);
	}

	// Adds one move through MoveAdd on the object's FSM.
	static MoveBank Bank(GameObject go, GameObject tile, float angle, bool survive)
	{
		MoveBank bank = go.GetComponent<MoveBank>() ?? go.AddComponent<MoveBank>();
		Run(go.GetComponent<PlayMakerFSM>() ?? go.AddComponent<PlayMakerFSM>(), Move(tile, angle, 10, survive));
		return bank;
	}

	static MoveAdd Move(GameObject tile, float angle, float length, bool survive)
	{
		return new MoveAdd { tile = tile, angle = angle, length = length, loops = 1, ownedLoops = 0, freeLoops = 1, survive = survive, opponentsMoved = 0, opponentsKilled = 0, threatened = false,
			centreDistance = 1, opponentDistance = 2, surviveNext = 0.5f, threatenedNext = 0, movedNext = 0, killedNext = 0, loopsNext = 0, lengthNext = 0 };
	}

	[Fact]
	public void AMoveBankStateClearsAddsSortsAndChecksMoves()
	{
		PlayMakerFSM fsm = Fsm("AI");
		GameObject tile = new GameObject("Tile 07"), other = new GameObject("Tile 12");
		Bank(fsm.gameObject, other, 0, true);
		tile.transform.localEulerAngles = new Vector3(0, 90, 0);
		MoveSort sort = new MoveSort { sortType = Tordevik.Tsuro.SortType.Length, lastMoveIndex = new FsmInt(), lastSafeMoveIndex = new FsmInt() };
		MoveGet get = new MoveGet { moveIndex = 0, tile = new FsmGameObject(), angle = new FsmFloat() };
		MoveCheck check = new MoveCheck { tileObject = tile, legal = new FsmBool() };
		Run(fsm, new MoveClear(), Move(other, 180, 30, false), Move(tile, 270, 20, true), Move(tile, 90, 40, true), sort, get, check);
		Assert.Equal(new[] { 90f, 270f, 180f }, fsm.GetComponent<MoveBank>().moves.Select(m => m.angle));
		Assert.Equal(new[] { 2, 1 }, new[] { sort.lastMoveIndex.Value, sort.lastSafeMoveIndex.Value });
		Assert.Equal(tile, get.tile.Value);
		Assert.Equal(90f, get.angle.Value);
		Assert.True(check.legal.Value);
	}

	[Fact]
	public void MoveBankDumpsEveryMoveUnderTheTitle()
	{
		GameObject tile = new GameObject("Tile 01");
		MoveBank bank = Bank(new GameObject("AI"), tile, 90, true);
		Bank(bank.gameObject, tile, 180, false);
		var logs = Logs();
		bank.dumpAll("Moves");
		Assert.Equal("Moves\n" + bank.moveMsg(0) + "\n" + bank.moveMsg(1), logs[0]);
		Assert.StartsWith("Move 1: Tile 01 @ 180 = Dead at 10cm. Loops: 1/1/0.", bank.moveMsg(1));
	}

	[Fact]
	public void MoveCheckAllowsOnlyAnAngleOfASurvivingMove()
	{
		PlayMakerFSM fsm = Fsm("AI");
		GameObject tile = new GameObject("Tile");
		Bank(fsm.gameObject, tile, 180, true);
		Bank(fsm.gameObject, tile, 90, false);
		MoveCheck check = new MoveCheck { tileObject = tile, legal = new FsmBool() };
		tile.transform.localEulerAngles = new Vector3(0, 90, 0);
		Run(fsm, check);
		Assert.False(check.legal.Value);
		tile.transform.localEulerAngles = new Vector3(0, 181.5f, 0);
		Run(fsm, check);
		Assert.True(check.legal.Value);

		PlayMakerFSM doomed = Fsm("Doomed");
		Bank(doomed.gameObject, tile, 0, false);
		Run(doomed, check);
		Assert.True(check.legal.Value);
	}

	[Fact]
	public void MoveClearLoopsEmptiesOnlyTheChosenList()
	{
		PlayMakerFSM fsm = Fsm("AI");
		MoveBank bank = fsm.gameObject.AddComponent<MoveBank>();
		bank.newLoops.Add(new GameObject("Loop 1"));
		bank.newLoops2.Add(new GameObject("Loop 2"));
		Run(fsm, new MoveClearLoops { secondTile = true });
		Assert.Single(bank.newLoops);
		Assert.Empty(bank.newLoops2);
	}

	[Fact]
	public void MoveGetPullsTheChosenMove()
	{
		PlayMakerFSM fsm = Fsm("AI");
		GameObject tile = new GameObject("Tile 09");
		Bank(fsm.gameObject, new GameObject("Tile 01"), 0, true);
		Bank(fsm.gameObject, tile, 270, true);
		MoveGet get = new MoveGet { moveIndex = 1, tile = new FsmGameObject(), angle = new FsmFloat() };
		Run(fsm, get);
		Assert.Equal(tile, get.tile.Value);
		Assert.Equal(270f, get.angle.Value);
	}

	[Fact]
	public void MoveNextTilePosStepsAlongTheLongerAxisInWorldSpace()
	{
		GameObject board = new GameObject("Tiles");
		board.transform.position = new Vector3(10, 0, 0);
		GameObject tile = Child(board, "Tile"), end = Child(board, "End");
		tile.transform.localPosition = new Vector3(2, 0, 0);
		end.transform.localPosition = new Vector3(2.5f, 0, 3);
		MoveNextTilePos next = new MoveNextTilePos { tileObject = tile, endObject = end, gridSize = 1, nextTilePosition = new FsmVector3() };
		Run(next);
		Assert.Equal(new Vector3(12, 0, 1), next.nextTilePosition.Value);
	}

	[Fact]
	public void PositiveFloatDropsTheSign()
	{
		PositiveFloat abs = new PositiveFloat { variable = -2.5f };
		Run(abs);
		Assert.Equal(2.5f, abs.variable.Value);
	}

	public static TheoryData<FsmStateAction, string> FixedAnswers()
	{
		FsmEvent yes = new FsmEvent("YES"), no = new FsmEvent("NO");
		return new TheoryData<FsmStateAction, string>
		{
			{ new checkAvailability { success = yes, fail = no }, "NO" },
			{ new showDialogue { success = yes, fail = no }, "NO" },
			{ new startRecording { microphoneEnabled = true, success = yes, fail = no }, "NO" },
			{ new stopRecording { success = yes, fail = no }, "NO" },
			{ new DetectIPad3 { IPad3 = yes, notIPad3 = no }, "NO" },
			{ new DetectShitDevice { shit = yes, notShit = no }, "NO" },
			{ new getDeviceType { android = yes, apple = no, unknown = no }, "YES" },
			{ new dsicardRecording(), null },
			{ new iOSBadge { badges = 3 }, null },
			{ new setPlayerGroup { Group = 2 }, null },
		};
	}

	[Theory]
	[MemberData(nameof(FixedAnswers))]
	public void DeviceAndRecordingActionsGiveTheirFixedAnswer(FsmStateAction action, string expected)
	{
		PlayMakerFSM fsm = Run(action);
		Assert.False(fsm.StateActive);
		Assert.Equal(expected == null ? new string[0] : new[] { expected }, fsm.Events);
	}

	[Fact]
	public void DebugTextLogsOnEnterAndEveryFrame()
	{
		var logs = Logs();
		debugText once = new debugText { prefix = "AI: ", message = "thinking" };
		debugText loop = new debugText { prefix = "Turn ", message = "2", everyFrame = true };
		PlayMakerFSM fsm = Fsm();
		fsm.EnterState(once, loop);
		Host.Frame();
		Host.Frame();
		Assert.Equal(new[] { "AI: thinking", "Turn 2", "Turn 2", "Turn 2" }, logs);
		Assert.True(fsm.StateActive);
	}

	[Fact]
	public void DetectAmazonMatchesTheModelName()
	{
		SystemInfo.deviceModel = "Amazon KFTT";
		DetectAmazon detect = new DetectAmazon { isAmazon = new FsmEvent("AMAZON"), isNotAmazon = new FsmEvent("OTHER") };
		PlayMakerFSM fsm = Run(detect);
		SystemInfo.deviceModel = "iPad7,5";
		Run(fsm, detect);
		Assert.Equal(new[] { "AMAZON", "OTHER" }, fsm.Events);
	}

	[Theory]
	[InlineData(4f / 3f, 26.6667f)]
	[InlineData(2f, 20f)]
	[InlineData(2.2f, 20f)]
	public void AspectRatioWidensTheFieldOfViewOnNarrowScreens(float aspect, float fov)
	{
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		cam.aspect = aspect;
		AspectRatio set = new AspectRatio { camera = cam.gameObject, defaultFOV = 20f };
		Run(set);
		Assert.Equal(fov, cam.fieldOfView, 3);
	}

	[Fact]
	public void DeviceModelAndIOSVersionComeFromTheSystem()
	{
		SystemInfo.deviceModel = "iPhone10,6";
		SystemInfo.operatingSystem = "iPhone OS 9.3.5";
		getDeviceModel model = new getDeviceModel { deviceName = new FsmString() };
		getIOSVersion version = new getIOSVersion { version = new FsmFloat() };
		Run(model, version);
		Assert.Equal("iPhone10,6", model.deviceName.Value);
		Assert.Equal(9.3f, version.version.Value);
		// Three characters are read, so a two-digit major version keeps only that.
		SystemInfo.operatingSystem = "iPhone OS 12.1.4";
		Run(version);
		Assert.Equal(12f, version.version.Value);
		SystemInfo.operatingSystem = "Android OS 8.1.0";
		Run(version);
		Assert.Equal(-1f, version.version.Value);
	}

	[Fact]
	public void LoadTextureLoadsAResourceByName()
	{
		string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		Directory.CreateDirectory(folder);
		byte[] png = new byte[24];
		png[19] = 8; png[23] = 4;
		File.WriteAllBytes(Path.Combine(folder, "Board.png"), png);
		loadTexture found = new loadTexture { sourceTextureName = "Board", targetTexture = new FsmTexture() };
		loadTexture missing = new loadTexture { sourceTextureName = "None", targetTexture = new FsmTexture() };
		try { Run(found, missing); }
		finally { File.Delete(Path.Combine(folder, "Board.png")); }
		Assert.Equal(new[] { 8, 4 }, new[] { found.targetTexture.Value.width, found.targetTexture.Value.height });
		Assert.Null(missing.targetTexture.Value);
	}

	[Fact]
	public void OpenURLAndSendMailOpenTheirLinks()
	{
		openURL open = new openURL();
		sendMail mail = new sendMail();
		open.Reset();
		mail.Reset();
		Run(open, mail);
		Assert.Equal(new[] { "http://www.gamestudio.example", "mailto:info@gamestudio.example" }, Application.openedURLs);
	}

	[Fact]
	public void ParseMailTitleCasesTheNameBeforeTheAt()
	{
		parseMail mail = new parseMail { eMail = "jane.o.doe@mail.example", playerName = new FsmString() };
		parseMail plain = new parseMail { eMail = "sam", playerName = new FsmString() };
		Run(mail, plain);
		Assert.Equal("Jane O Doe", mail.playerName.Value);
		Assert.Equal("Sam", plain.playerName.Value);
	}

	[Fact]
	public void ParseVersionFillsMissingPartsWithZeroAndThrowsOnEmptyOnes()
	{
		parseVersion parse = new parseVersion { versionString = "1.9", v0 = 7, v1 = 7, v2 = 7 };
		Run(parse);
		Assert.Equal(new[] { 1, 9, 0 }, new[] { parse.v0.Value, parse.v1.Value, parse.v2.Value });
		parse.versionString = "1..2";
		Assert.Throws<FormatException>(() => Fsm().EnterState(parse));
	}

	[Fact]
	public void RemoveTsuroGUIDStripsTheTagAndKeepsTheFirstName()
	{
		removeTsuroGUID tagged = new removeTsuroGUID { playerName = "Red Fox 123TSU", firstNameOnly = true };
		removeTsuroGUID plain = new removeTsuroGUID { playerName = "Blue Jay", firstNameOnly = false };
		Run(tagged, plain);
		Assert.Equal("Red", tagged.playerName.Value);
		Assert.Equal("Blue Jay", plain.playerName.Value);
	}
}
