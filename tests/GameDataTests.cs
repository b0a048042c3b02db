/*
 * Checks the game-data layer of a tile-laying game: PlayMaker actions that decode a
 * comma-separated game record into a request bank, copy its fields into FSM variables and
 * array-list proxies, place tile and stone objects, and write the scene back as a record. xUnit
 * builds a new instance for every test, so each test starts from a fresh GameScene with an empty
 * bank. A typical test injects a record with injectFakeAppRequest, runs one or more actions
 * through Run, then compares variables, proxy lists, transforms and the events the FSM received.
 * Order matters: a record must be in the bank before any reader runs, and getGameData fills the
 * lists that later actions such as initTiles and getUpdatedStones read.
 */
using System;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Tordevik.Tsuro;
using UnityEngine;
using Xunit;

public class GameDataTests : HostTest
{
	/// <summary>
	/// Created per test, so lists and the bank never carry over; tests that inject again clear
	/// bank.requests first when they need a single entry.
	/// </summary>
	readonly GameScene scene;
	public GameDataTests() { scene = new GameScene(); }
	/// <summary>
	/// The first request in the bank; InjectFakeAppRequestKeepsTheNewestFirst shows a new request
	/// goes to index 0, so this is the one injected last.
	/// </summary>
	requestBank.request Game { get { return scene.bank.requests[0]; } }
	/// <summary>
	/// Copies a named array-list proxy into an array so xUnit can compare it element by element
	/// against plain object arrays.
	/// </summary>
	object[] Listed(GameObject go, string list) { return GameScene.Proxy(go, list).arrayList.ToArray(); }
	/// <summary>
	/// Most lists live on the online FSM's object; the board's "Tiles" list is on gameManager and
	/// each hand is on its player object.
	/// </summary>
	object[] Listed(string list) { return Listed(scene.online.gameObject, list); }
	/// <summary>
	/// Transform.Find returns null for an unknown name, so a misspelled tile name fails here with a
	/// NullReferenceException rather than in an assertion.
	/// </summary>
	GameObject Tile(string name) { return scene.tiles.transform.Find(name).gameObject; }
	GameObject[] Tiles(params string[] names) { return names.Select(Tile).ToArray(); }

	[Fact]
	public void Base64CodesRoundTripAndStayInTheirAlphabet()
	{
		// Quick codes map one value to one character; 35 encodes as "z" and "H" decodes to 43.
		Assert.Equal("z", base64.encodeQuick(35));
		Assert.Equal(43, "H".decodeQuick());
		// A comma, the record's field separator, is outside the alphabet and decodes to -1 instead
		// of throwing.
		Assert.Equal(-1, base64.decodeQuick(","));
		// Full codes work on decimal strings of any length: "64" becomes "10", one sixty-four and
		// no units, and the 15-digit ID below is larger than an int can hold.
		Assert.Equal("10", base64.encodeFull("64"));
		Assert.Equal("100000123456789", base64.decodeFull(base64.encodeFull("100000123456789")));
		// Zero is checked on its own so a value with no significant digits still round-trips to
		// "0".
		Assert.Equal("0", base64.decodeFull(base64.encodeFull("0")));
	}

	[Fact]
	public void InjectFakeAppRequestDecodesTheRecord()
	{
		// One injection stores one request and sends STORED to the online FSM; requestCount
		// reports the bank's size.
		injectFakeAppRequest inject = scene.Inject(GameScene.Record());
		Assert.Equal(new[] { "STORED" }, scene.online.Events);
		Assert.Equal(1, inject.requestCount.Value);
		requestBank.request g = Game;
		// The first three values come from the request itself, the rest from the record's header:
		// turn 3, win condition "Last", two players, player 1 next, not ended.
		Assert.Equal(new object[] { "24601", "20250913222044", GameScene.GameID, 3, "Last", 2, 1, false },
			new object[] { g.requestID, g.creationTime, g.gameID, g.gameTurn, g.gameWin, g.gamePlayers, g.nextPlayer, g.ended });
		Assert.Equal(new[] { "1001", "2002" }, g.gamePlayerIDs);
		// Tiles played per seat, in seat order: two for the first, one for the second.
		Assert.Equal(new[] { 2, 1 }, g.gameTilesPlayed);
		Assert.Equal(new[] { "StartGlow43", "StartGlow44", "Stone - Blue", "Stone - Green" }, g.gameStartPoints.Concat(g.gameStones));
		// Board entries keep a position and rotation; index 3 is a hand tile at the origin, and
		// index 9 is expected at height 2.95 - 0.15 * 9, which is 1.6.
		Assert.Equal(new requestBank.tile("Tile05", new Vector3(31, 0, -60), new Vector3(0, 90, 0), 9), g.gameTiles[0]);
		Assert.Equal(new requestBank.tile("Tile10", Vector3.zero, Vector3.zero, 1), g.gameTiles[3]);
		Assert.Equal(new requestBank.tile("Tile00", new Vector3(16.56f, 2.95f - 0.15f * 9, -40), new Vector3(0, -180, -180), 0), g.gameTiles[9]);
		// The tile list has 36 entries and ends with the dragon tile.
		Assert.Equal("DragonTile", g.gameTiles[35].tileName);
		// The last-tile, last-placer and split fields each decode to exactly one entry.
		Assert.Equal(new[] { "Tile02", "Player 0", "01a" }, new[] { g.gameLastTiles.Single(), g.gameLastPlacers.Single(), g.splits.Single() });
	}

	[Theory]
	[InlineData("HIa3", "1001", true, false)]
	[InlineData("HIA3", "1001", true, true)]
	[InlineData("HI2B", "1001", false, false)]
	public void InjectFakeAppRequestMarksOnlyMyStoneEliminated(string stones, string myID, bool eliminated, bool justBlown)
	{
		// Every row uses the header "3c21", which the asserts show gives a finished game with the
		// "Most" win condition; only the stones field changes, and with it the local seat's two
		// flags.
		scene.Inject(GameScene.Record("3c21", stones), myID);
		Assert.Equal(new[] { eliminated, justBlown, true }, new[] { Game.elimnated, Game.justBlown, Game.ended });
		Assert.Equal("Most", Game.gameWin);
	}

	[Fact]
	public void InjectFakeAppRequestKeepsTheNewestFirst()
	{
		// Two identical injections store the same request ID twice; entries are not merged.
		scene.Inject(GameScene.Record());
		injectFakeAppRequest later = scene.Inject(GameScene.Record());
		later.fakeCreationTime = "2026-01-02T03:04:05+0000";
		later.fakeReqID = "24602";
		// Re-entering the state runs the action again with the new fake time and ID, and the new
		// request goes in front of both older ones.
		scene.online.EnterState(later);
		Assert.Equal(new[] { "24602", "24601", "24601" }, scene.bank.requests.Select(r => r.requestID));
	}

	[Fact]
	public void GetGameDataFillsTheListsOfTheGame()
	{
		scene.Inject(GameScene.Record());
		// GetGameData copies the newest request into FSM variables and fills the online FSM's
		// proxy lists.
		getGameData get = scene.GetGameData();
		// The sender is 2002, the second seat, and currentPlayerIndex 1 matches the header's next
		// player.
		Assert.Equal(new object[] { "24601", "2002", "Bea", "Last", 2, 3, 1 }, new object[] { get.requestID.Value, get.senderID.Value, get.senderName.Value, get.gameWin.Value, get.gamePlayers.Value, get.gameTurn.Value, get.currentPlayerIndex.Value });
		// The picture address is built from the sender ID with a fixed square size.
		Assert.Equal("https://graph.facebook.com/2002/picture?type=square&height=200&width=200", get.senderPic.Value);
		Assert.Equal(new object[] { "1001", "2002" }, Listed("Selected IDs"));
		// Start points are found by name under the starts object; stones below are expected as
		// children 1 and 2 of the stones object.
		Assert.Equal(new object[] { scene.starts.transform.Find("StartGlow43").gameObject, scene.starts.transform.Find("StartGlow44").gameObject }, Listed("Start Points"));
		Assert.Equal(new object[] { scene.stones.transform.GetChild(1).gameObject, scene.stones.transform.GetChild(2).gameObject }, Listed("Stones"));
		Assert.Equal(new object[] { 2, 1 }, Listed("Tiles Placed"));
		// The board list holds one tile object for each decoded entry, in record order.
		Assert.Equal(Game.gameTiles.Select(t => (object)Tile(t.tileName)), Listed(scene.gameManager, "Tiles"));
		Assert.Equal(new object[] { Tile("Tile02") }, Listed("Last Tiles"));
		Assert.Equal(new object[] { "Player 0" }, Listed("Last Placers"));
		Assert.Equal(new object[] { "01a" }, Listed("Splits"));
		// The game is not among the games in progress: the lists empty and the actions still finish.
		scene.GetGameData(gip: true);
		Run(scene.online, new initTiles { gameID = GameScene.GameID, GIP = true }, new initHand { gameID = GameScene.GameID, GIP = true, playerObject = scene.players[0], playerIndex = 0, hideMesh = false });
		Assert.Equal(new[] { 0, 0 }, new[] { Listed("Selected IDs").Length, Listed(scene.gameManager, "Tiles").Length });
		// A hand with no data still holds three slots, each null.
		Assert.Equal(new object[] { null, null, null }, Listed(scene.players[0], "Tiles"));
		// StateActive false shows the actions finished the state even with nothing to read.
		Assert.False(scene.online.StateActive);
	}

	[Fact]
	public void GetRequestDataPicksThePictureByTurnOrNextPlayer()
	{
		// Header "0021" sets turn 0 while keeping two players and player 1 next.
		scene.Inject(GameScene.Record("0021"));
		// The same request is added to GIPs so the GIP branch finds it too.
		scene.bank.GIPs.Add(Game);
		getRequestData get = new getRequestData { index = 0, GIP = false, gameID = new FsmString(), senderID = new FsmString(), senderPic = new FsmString(), players = new FsmInt(), eliminated = new FsmBool(), dead = new FsmBool(), results = new FsmBool() };
		Run(scene.online, get);
		Assert.Equal(new object[] { GameScene.GameID, "2002", 2, false }, new object[] { get.gameID.Value, get.senderID.Value, get.players.Value, get.results.Value });
		// Read from requests at turn 0, the picture is of 1001, the first seat; read from GIPs, it
		// is of 2002, the next player.
		Assert.Contains("/1001/picture", get.senderPic.Value);
		get.GIP = true;
		Run(scene.online, get);
		Assert.Contains("/2002/picture", get.senderPic.Value);
	}

	[Fact]
	public void GetRequestIDAndGetGameIDLookUpEachOtherInRequestsThenGIPs()
	{
		scene.Inject(GameScene.Record());
		// A GIP-only request whose gameID is 555, so each lookup must search both collections.
		requestBank.request gip = new requestBank.request("9999", "20250101000000", "2002", "Bea", "", "") { gameID = "555" };
		scene.bank.GIPs.Add(gip);
		getRequestID reqID = new getRequestID { gameID = "555", reqID = new FsmString() };
		getGameID gameID = new getGameID { reqID = "24601", gameID = new FsmString() };
		getGameID missing = new getGameID { reqID = "none", gameID = "old" };
		// getRequestID finds 555 in GIPs, getGameID finds 24601 in requests, and an unknown
		// request ID sets the output to null, overwriting "old".
		Run(scene.online, reqID, gameID, missing);
		Assert.Equal(new[] { "9999", GameScene.GameID, null }, new[] { reqID.reqID.Value, gameID.gameID.Value, missing.gameID.Value });
	}

	[Fact]
	public void GetRawDataCopiesTheStoredString()
	{
		scene.Inject(GameScene.Record());
		getRawData raw = new getRawData { gameID = GameScene.GameID, GIP = false, requestID = new FsmString(), data = new FsmString() };
		Run(scene.online, raw);
		// The stored raw data is the whole record string, unchanged.
		Assert.Equal(new[] { "24601", GameScene.Record() }, new[] { raw.requestID.Value, raw.data.Value });
	}

	[Fact]
	public void GetGameAgeGivesTheHoursSinceCreation()
	{
		injectFakeAppRequest inject = scene.Inject(GameScene.Record());
		// Cleared so the re-entered request, with its new creation time, is the only one.
		scene.bank.requests.Clear();
		// Thirty hours back, written with a "+0000" offset; the few milliseconds past thirty hours
		// still give exactly 30.
		inject.fakeCreationTime = DateTime.UtcNow.AddHours(-30).ToString("yyyy-MM-ddTHH:mm:ss+0000");
		scene.online.EnterState(inject);
		getGameAge age = new getGameAge { gameID = GameScene.GameID, GIP = false, gameAge = new FsmInt() };
		Run(scene.online, age);
		Assert.Equal(30, age.gameAge.Value);
	}

	[Fact]
	public void GetWhoWaitinForAndGetResultsInReadTheHeader()
	{
		// With header "5b21" the asserts expect turn 5, wait index 1 and results in.
		scene.Inject(GameScene.Record("5b21"));
		getWhoWaitinFor wait = new getWhoWaitinFor { gameID = GameScene.GameID, GIP = false, waitIndex = new FsmInt(), gameTurn = new FsmInt() };
		getResultsIn results = new getResultsIn { gameID = GameScene.GameID, GIP = false, resultsIn = new FsmBool() };
		Run(scene.online, wait, results);
		// The wait index equals the header's next player, 1, as in the standard record.
		Assert.Equal(new[] { 1, 5 }, new[] { wait.waitIndex.Value, wait.gameTurn.Value });
		Assert.True(results.resultsIn.Value);
	}

	[Fact]
	public void GetTileDataCountsTheBoardAndListsTheTiles()
	{
		scene.Inject(GameScene.Record());
		getTileData get = new getTileData { gameID = GameScene.GameID, GIP = false, tilesOnBoard = new FsmInt() };
		Run(scene.online, get);
		// Three board tiles, the same as the 2 + 1 in gameTilesPlayed for this record.
		Assert.Equal(3, get.tilesOnBoard.Value);
		Assert.Equal(new object[] { Tile("Tile02") }, Listed("Last Tiles"));
		// The board list is filled with all 36 entries, not only the three on the board.
		Assert.Equal(36, Listed(scene.gameManager, "Tiles").Length);
	}

	[Fact]
	public void GetUpdatedStonesListsStartsAndStonesWithDeclinedAsNull()
	{
		// This stones field leaves the first seat without a start point and the second without a
		// stone; those slots are expected as null.
		scene.Inject(GameScene.Record(stones: "XI2X"));
		getUpdatedStones get = new getUpdatedStones { gameID = GameScene.GameID, GIP = false, startGlowObject = scene.starts, senderID = new FsmString(), gameTurn = new FsmInt() };
		Run(scene.online, get);
		Assert.Equal(new object[] { null, scene.starts.transform.Find("StartGlow44").gameObject }, Listed("WM Start Points"));
		Assert.Equal(new object[] { scene.stones.transform.Find("Stone - Blue").gameObject, null }, Listed("WM Stones"));
		Assert.Equal("2002", get.senderID.Value);
	}

	[Fact]
	public void ASeatWithNoStartPointOrStoneYetIsSkipped()
	{
		// Here only one seat has a start point and a stone, and the other seat is left out of the
		// lists rather than stored as null.
		scene.Inject(GameScene.Record(stones: "H020"));
		scene.GetGameData();
		Run(scene.online, new getUpdatedStones { gameID = GameScene.GameID, GIP = false, startGlowObject = scene.starts, senderID = new FsmString(), gameTurn = new FsmInt() });
		GameObject start = scene.starts.transform.Find("StartGlow43").gameObject, stone = scene.stones.transform.Find("Stone - Blue").gameObject;
		Assert.Equal(new[] { new object[] { start }, new object[] { stone } }, new[] { Listed("Start Points"), Listed("Stones") });
		Assert.Equal(new[] { new object[] { start }, new object[] { stone } }, new[] { Listed("WM Start Points"), Listed("WM Stones") });
	}

	[Fact]
	public void DataExistsMatchesPartOfARequestIDAndTellsGIPs()
	{
		scene.Inject(GameScene.Record());
		// "460" is only part of "24601"; the match rewrites requestID to the full ID and sends IN.
		dataExists partial = new dataExists { requestID = "460", gameID = "", isGIP = new FsmBool(), inBank = new FsmEvent("IN"), notInBank = new FsmEvent("OUT") };
		PlayMakerFSM fsm = Run(scene.online, partial);
		Assert.Equal("24601", partial.requestID.Value);
		scene.bank.GIPs.Add(Game);
		// An unknown game ID sends OUT.
		Run(fsm, new dataExists { requestID = "", gameID = "nothing", isGIP = new FsmBool(), inBank = new FsmEvent("IN"), notInBank = new FsmEvent("OUT") });
		dataExists gip = new dataExists { requestID = "", gameID = GameScene.GameID, isGIP = new FsmBool(), inBank = new FsmEvent("IN"), notInBank = new FsmEvent("OUT") };
		// Found only through the GIPs entry added above, so isGIP turns true.
		Run(fsm, gip);
		Assert.True(gip.isGIP.Value);
		Assert.Equal(new[] { "STORED", "IN", "OUT", "IN" }, fsm.Events);
	}

	[Fact]
	public void DetectLocalGameLooksForTheFakePrefix()
	{
		injectFakeAppRequest inject = scene.Inject(GameScene.Record());
		detectLocalGame detect = new detectLocalGame { gameID = GameScene.GameID, GIP = false, isLocal = new FsmBool() };
		Run(scene.online, detect);
		Assert.False(detect.isLocal.Value);
		scene.bank.requests.Clear();
		// A request ID that starts with "Fake" marks the game as local; the standard ID 24601 does
		// not.
		inject.fakeReqID = "Fake007";
		scene.online.EnterState(inject);
		Run(scene.online, detect);
		Assert.True(detect.isLocal.Value);
	}

	[Fact]
	public void InitTilesLaysTheTilesWhereTheRecordPutsThem()
	{
		scene.Inject(GameScene.Record());
		scene.GetGameData();
		Run(scene.online, new initTiles { gameID = GameScene.GameID, GIP = false });
		// Tile02 is moved to (31, 0, -58) and turned to 270 degrees about y; the angle is compared
		// to three decimal places.
		Assert.Equal(new Vector3(31, 0, -58), Tile("Tile02").transform.position);
		Assert.Equal(270f, Tile("Tile02").transform.eulerAngles.y, 3);
		// Tile20 is expected at height 2.95 - 0.15 * 2, which is 2.65.
		Assert.Equal(new Vector3(10.16f, 2.95f - 0.15f * 2, -40), Tile("Tile20").transform.position);
	}

	[Fact]
	public void InitHandFillsThePlayersTilesAndPadsWithNull()
	{
		scene.Inject(GameScene.Record());
		// hideMesh true turns off both the renderer and its shadows on each dealt tile.
		initHand hand = new initHand { gameID = GameScene.GameID, GIP = false, playerObject = scene.players[1], playerIndex = 1, hideMesh = true };
		Run(scene.online, hand);
		Assert.Equal(Tiles("Tile13", "Tile14", "Tile15"), Listed(scene.players[1], "Tiles"));
		Assert.False(Tile("Tile13").GetComponent<MeshRenderer>().enabled);
		Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, Tile("Tile13").GetComponent<MeshRenderer>().shadowCastingMode);
		// Seat 2 does not exist in a two-player game, so the hand is reset to three nulls,
		// replacing the tiles dealt before.
		hand.playerIndex = 2;
		hand.hideMesh = false;
		Run(scene.online, hand);
		Assert.Equal(new object[] { null, null, null }, Listed(scene.players[1], "Tiles"));
	}

	[Fact]
	public void SetNextTileCountsTilesOutOfTheDeck()
	{
		scene.Inject(GameScene.Record());
		setNextTile next = new setNextTile { gameID = GameScene.GameID, GIP = false, nextTileIndex = new FsmInt() };
		Run(scene.online, next);
		// Nine is three board tiles plus two hands of three, the index of the first deck entry.
		Assert.Equal(9, next.nextTileIndex.Value);
	}

	[Theory]
	[InlineData(true, "3021", "STORED,OK", "")]
	[InlineData(false, "3021", "STORED,BAD", "Player does not have 3 tiles. :(")]
	[InlineData(false, "0021", "STORED,OK", "")]
	public void CheckDataWantsThreeTilesInEachLiveHandAfterTheFirstTurns(bool secondHandFull, string header, string events, string message)
	{
		// Swaps the standard tile field for one where the second hand is full or short by one.
		string data = GameScene.Record(header).Replace(GameScene.Tiles(), GameScene.Tiles(secondHandFull));
		CheckData check = new CheckData { gameData = data, errorMessage = new FsmString(), success = new FsmEvent("OK"), fail = new FsmEvent("BAD") };
		scene.Inject(data);
		Run(scene.online, check);
		// Turn 3 with a full second hand passes; turn 3 with a short hand fails with the message;
		// turn 0 passes even with the short hand.
		Assert.Equal(events, string.Join(",", scene.online.Events));
		Assert.Equal(message, check.errorMessage.Value);
	}

	[Fact]
	public void CheckDataPassesADragonTilePlayedToTheBoard()
	{
		// Late in a three-player game: three tiles in each hand, the rest and the dragon tile on the board.
		string tiles = string.Concat(Enumerable.Range(0, 35).Select(i => base64.encodeQuick(i) + base64.encodeQuick(i < 9 ? i / 3 + 1 : i) + "0")) + "zI0";
		// A three-player header with three IDs and a three-seat stones field around those tiles.
		CheckData check = new CheckData { gameData = "777,a031,a,b,c,HIJ234," + tiles, errorMessage = new FsmString(), success = new FsmEvent("OK"), fail = new FsmEvent("BAD") };
		Run(scene.online, check);
		Assert.Equal(new[] { "OK" }, scene.online.Events);
	}

	[Fact]
	public void BuildDataWritesTheSceneBackAsTheRecord()
	{
		// Lays out the scene and writes it back; the record ends with a trailing comma, which
		// leaves an empty final field.
		Assert.Equal(GameScene.GameID + ",3021,!21,HI23," + GameScene.Tiles() + ",20,01a,", scene.LayOutAndBuild());
	}

	/// <summary>
	/// Puts a PlayerData on a named child of parent with the given AI level; seats are alive unless
	/// stated.
	/// </summary>
	static PlayerData Seat(GameObject parent, string name, AIType ai, bool alive = true)
	{
		PlayerData p = Child(parent, name).AddComponent<PlayerData>();
		p.AI = ai;
		p.Alive = alive;
		return p;
	}

	[Fact]
	public void CheckAllAISendsTheCommonLevelOfTheOtherSeats()
	{
		GameObject seats = new GameObject("Players");
		Seat(seats, "Player 1", AIType.None);
		Seat(seats, "Player 2", AIType.Hard);
		PlayerData third = Seat(seats, "Player 3", AIType.Hard);
		CheckAllAI check = new CheckAllAI { playerFolder = seats, noneOrMixed = new FsmEvent("MIXED"), allEasy = new FsmEvent("EASY"), allMedium = new FsmEvent("MEDIUM"), allHard = new FsmEvent("HARD") };
		PlayMakerFSM fsm = Run(check);
		third.AI = AIType.Easy;
		Run(fsm, check);
		// The human seat (AIType.None) is passed over: two Hard seats give HARD, and one Easy
		// among them gives MIXED.
		Assert.Equal(new[] { "HARD", "MIXED" }, fsm.Events);
	}

	[Fact]
	public void CheckPlayerAISendsTheLevelToTheTargetAndSurvivesAMissingPlayer()
	{
		PlayMakerFSM ai = Fsm("AI");
		// The level event goes to the AI FSM's object, not to the FSM running the action.
		FsmEventTarget target = new FsmEventTarget { target = FsmEventTarget.EventTarget.GameObject, gameObject = Target(ai.gameObject) };
		CheckPlayerAI check = new CheckPlayerAI { playerObject = Seat(new GameObject("Players"), "Player 2", AIType.Medium).gameObject, eventTarget = target, noAI = new FsmEvent("NONE"), easyAI = new FsmEvent("EASY"), mediumAI = new FsmEvent("MEDIUM"), hardAI = new FsmEvent("HARD") };
		PlayMakerFSM fsm = Run(check);
		// An object without PlayerData sends no event but still finishes the state.
		check.playerObject = new GameObject("No Data");
		Run(fsm, check);
		// Only the first run's MEDIUM arrives; the second run sends nothing.
		Assert.Equal(new[] { "MEDIUM" }, ai.Events);
		Assert.False(fsm.StateActive);
	}

	[Fact]
	public void CheckPlayersAliveLooksOnlyAtHumanSeats()
	{
		GameObject seats = new GameObject("Players");
		PlayerData human = Seat(seats, "Player 1", AIType.None);
		Seat(seats, "Player 2", AIType.Easy);
		CheckPlayersAlive check = new CheckPlayersAlive { playersObject = seats, eventAlive = new FsmEvent("ALIVE"), eventDead = new FsmEvent("DEAD") };
		PlayMakerFSM fsm = Run(check);
		// The Easy AI seat is ignored, so killing the only human seat turns ALIVE into DEAD.
		human.Alive = false;
		Run(fsm, check);
		Assert.Equal(new[] { "ALIVE", "DEAD" }, fsm.Events);
	}

	[Fact]
	public void CheckPlayerTilesSkipsSeatsBeforeTurnTwo()
	{
		PlayMakerFSM fsm = Fsm("Game Manager");
		// Early is on turn 1 with an empty hand, Late on turn 4 with two tiles; Dead has no turn
		// set and no Tiles list, so the check must pass it by.
		PlayerData early = Seat(fsm.gameObject, "Early", AIType.None), late = Seat(fsm.gameObject, "Late", AIType.None), dead = Seat(fsm.gameObject, "Dead", AIType.None, false);
		early.CurrentTurn = 1;
		late.CurrentTurn = 4;
		List(early.gameObject, "Tiles");
		List(late.gameObject, "Tiles", new GameObject("T1"), new GameObject("T2"));
		List(fsm.gameObject, "Players", late.gameObject, early.gameObject, dead.gameObject);
		CheckPlayerTiles check = new CheckPlayerTiles { reference = "Players", result = new FsmBool() };
		Run(fsm, check);
		// False because Late holds only two tiles; Early's empty hand does not count before turn
		// two.
		Assert.False(check.result.Value);
		// A third tile for Late makes every counted hand full.
		GameScene.Proxy(late.gameObject, "Tiles").arrayList.Add(new GameObject("T3"));
		Run(fsm, check);
		Assert.True(check.result.Value);
	}

	[Fact]
	public void CheckIsWinnerTellsWinnerLoserAndJointWinners()
	{
		PlayMakerFSM fsm = Fsm("Game Manager");
		PlayerData first = Seat(fsm.gameObject, "P1", AIType.None), second = Seat(fsm.gameObject, "P2", AIType.None, false);
		List(fsm.gameObject, "Ranking", first.gameObject, second.gameObject);
		CheckIsWinner check = new CheckIsWinner { playerObject = first.gameObject, gameMode = "Multiplayer", winCondition = "Last", reference = "Ranking", winnerEvent = new FsmEvent("WIN"), deadWinnerEvent = new FsmEvent("DEAD WIN"), jointWinnerEvent = new FsmEvent("JOINT"), loserEvent = new FsmEvent("LOSE") };
		Run(fsm, check);
		check.playerObject = second.gameObject;
		Run(fsm, check);
		// With "Most", equal loop counts for both seats give a joint win.
		first.Loops = second.Loops = 3;
		check.winCondition = "Most";
		Run(fsm, check);
		Assert.Equal(new[] { "WIN", "LOSE", "JOINT" }, fsm.Events);
	}

	[Fact]
	public void FriendBankActionsCountReadAndClear()
	{
		PlayMakerFSM fsm = Fsm("Friends");
		friendBank bank = fsm.gameObject.AddComponent<friendBank>();
		bank.friends.Add(new friendBank.friend("Ann", "11", "http://pic/11"));
		bank.friends.Add(new friendBank.friend("Bo", "22", "http://pic/22"));
		CountFriends count = new CountFriends { count = new FsmInt(), max = new FsmInt() };
		GetFriend get = new GetFriend { friendIndex = 1, name = new FsmString(), ID = new FsmString(), imageURL = new FsmString() };
		// Count is 2 and max is the last index, 1; FriendClear then empties the bank.
		Run(fsm, count, get, new FriendClear());
		Assert.Equal(new object[] { 2, 1, "Bo", "22", "http://pic/22" }, new object[] { count.count.Value, count.max.Value, get.name.Value, get.ID.Value, get.imageURL.Value });
		Run(fsm, count);
		// After clearing, max is -1, one less than the count of 0.
		Assert.Equal(new[] { 0, -1 }, new[] { count.count.Value, count.max.Value });
	}

	[Fact]
	public void MoveSortPutsSafeLongMovesFirst()
	{
		PlayMakerFSM fsm = Fsm("AI");
		MoveBank bank = fsm.gameObject.AddComponent<MoveBank>();
		// Only the tile name, the length (third argument), survival (seventh) and threat (tenth)
		// differ between the moves.
		Func<string, bool, bool, float, MoveBank.move> move = (n, survive, threatened, length) => new MoveBank.move(new GameObject(n), 0, length, 0, 0, 0, survive, 0, 0, threatened, 0, 0, 0, 0, 0, 0, 0, 0);
		bank.moves.AddRange(new[] { move("dead", false, false, 50), move("risky", true, true, 40), move("short", true, false, 10), move("long", true, false, 30) });
		MoveSort sort = new MoveSort { sortType = SortType.Length, lastMoveIndex = new FsmInt(), lastSafeMoveIndex = new FsmInt() };
		Run(fsm, sort);
		// Moves that survive unthreatened come first, longest first, then threatened ones, then
		// fatal ones.
		Assert.Equal(new[] { "long", "short", "risky", "dead" }, bank.moves.Select(m => m.tile.name));
		// lastMoveIndex 3 is the final move; lastSafeMoveIndex 2 is the last surviving one,
		// counting the threatened move.
		Assert.Equal(new[] { 3, 2 }, new[] { sort.lastMoveIndex.Value, sort.lastSafeMoveIndex.Value });
	}

	[Fact]
	public void PokeDataSwapsThePokerIntoTheSendersSlotInAnEightPlayerGame()
	{
		string me = base64.encodeFull("1001"), sender = base64.encodeFull("2002");
		// An eight-player header whose "!" field is followed by the poker's encoded ID.
		PokeData poke = new PokeData { myID = "1001", senderID = "2002", waitDataIn = "777,3081,!12345678," + me + ",x", pokeDataOut = new FsmString() };
		Run(poke);
		// The poker's field is dropped and the sender's encoded ID is placed in front of the "!"
		// field; the other fields are kept.
		Assert.Equal("777,3081," + sender + ",!12345678,x", poke.pokeDataOut.Value);
	}

	[Fact]
	public void PopularStoneNamesTheMostPlayedColourOrNone()
	{
		// Yellow's 9 is the clear maximum; when all eight counts are equal the output is "none".
		PopularStone popular = new PopularStone { red = 1, orange = 2, yellow = 9, green = 0, blue = 3, black = 0, grey = 0, white = 0, output = new FsmString() };
		PopularStone even = new PopularStone { red = 2, orange = 2, yellow = 2, green = 2, blue = 2, black = 2, grey = 2, white = 2, output = new FsmString() };
		Run(popular, even);
		Assert.Equal(new[] { "yellow", "none" }, new[] { popular.output.Value, even.output.Value });
	}

	[Fact]
	public void CheckFreshDataReadsTheLocalStoneAndFinishes()
	{
		// Header "5a21" with the stones field "HI2B", read for seat 1.
		checkFreshData check = new checkFreshData { freshData = "777,5a21,!10,HI2B," + GameScene.Tiles(), localPlayerIndex = 1, turn = new FsmInt(), resultsIn = new FsmBool(), justBlown = new FsmBool(), eliminated = new FsmBool(), whodunnit = new FsmString() };
		PlayMakerFSM fsm = Run(check);
		Assert.False(fsm.StateActive);
		// The flags are per seat: the same stones field left seat 0 (ID 1001) neither eliminated
		// nor just blown in the injection theory.
		Assert.Equal(new object[] { 5, true, true, true }, new object[] { check.turn.Value, check.resultsIn.Value, check.justBlown.Value, check.eliminated.Value });
	}

	[Fact]
	public void PurgePlayerLeavesAHeaderTheReadersAccept()
	{
		// A three-player record with header 3031, three seat IDs and six stone characters.
		string data = GameScene.GameID + ",3031," + base64.encodeFull("1001") + "," + base64.encodeFull("3003") + ",!210,HIJ234," + GameScene.Tiles() + ",2070,01a";
		scene.Inject(data);
		purgePlayer purge = new purgePlayer { requestID = "24601", playerIndex = 0, newData = new FsmString(), recipient = new FsmString() };
		Run(scene.online, purge);
		Assert.Equal("3003", purge.recipient.Value);
		// Dropping seat 0 removes its ID and stones, lowers the player count to 2 and the next
		// player to 0, and leaves tiles and the later fields unchanged.
		Assert.Equal(GameScene.GameID + ",3020," + base64.encodeFull("3003") + ",!10,IJ34," + GameScene.Tiles() + ",2070,01a", purge.newData.Value);
		scene.bank.requests.Clear();
		// Injecting the purged record as 3003 proves the readers decode it.
		scene.Inject(purge.newData.Value, "3003");
		Assert.Equal(new object[] { 2, 0, "3003", "Stone - Green" }, new object[] { Game.gamePlayers, Game.nextPlayer, Game.gamePlayerIDs[0], Game.gameStones[0] });
		Assert.Equal(new[] { 1, 0 }, Game.gameTilesPlayed);
		purge.playerIndex = 1;
		Run(scene.online, purge);
		// Purging a seat of the now two-player record gives "DECLINED" instead of new data.
		Assert.Equal("DECLINED", purge.newData.Value);
		// Seat 2 sent the record, so purging seat 1 names the sender as the recipient.
		scene.bank.requests.Clear();
		scene.Inject(data);
		Run(scene.online, purge);
		Assert.Equal("2002", purge.recipient.Value);
	}

	// The online (MP) variants read onlineGameData; here it holds the recorded game's tiles.
	onlineGameData Online()
	{
		// Gives onlineGameData the recorded tiles, next player 1, turn 3 and one game 777 with
		// both IDs.
		scene.Inject(GameScene.Record());
		onlineGameData data = scene.online.gameObject.AddComponent<onlineGameData>();
		data.gameTiles.AddRange(Game.gameTiles);
		data.nextPlayerIndex = 1;
		data.gameTurn = 3;
		data.games.Add(new onlineGameData.game { gameID = "777", playerIDs = new System.Collections.Generic.List<string> { "1001", "2002" } });
		// Fills the proxy lists that the online and native actions read.
		scene.GetGameData();
		return data;
	}

	[Fact]
	public void OnlineAndNativeReadersGiveTurnPlayersAndResults()
	{
		Online();
		getMPWhoWaitinFor mp = new getMPWhoWaitinFor { waitIndex = new FsmInt(), gameTurn = new FsmInt() };
		getNativeWhoWaitinFor native = new getNativeWhoWaitinFor { waitIndex = new FsmInt(), gameTurn = new FsmInt() };
		getPlayersFromGame players = new getPlayersFromGame { gameID = "777", onlinePlayers = new FsmArray() };
		nativeGetResultsIn results = new nativeGetResultsIn { resultsIn = true };
		Run(scene.online, mp, native, players, results);
		// Both readers take next player 1 and turn 3 from onlineGameData.
		Assert.Equal(new[] { 1, 3, 1, 3 }, new[] { mp.waitIndex.Value, mp.gameTurn.Value, native.waitIndex.Value, native.gameTurn.Value });
		Assert.Equal(new object[] { "1001", "2002" }, players.onlinePlayers.Values);
		// resultsIn is set true beforehand so the reader's reset to false is visible.
		Assert.False(results.resultsIn.Value);
		Assert.False(scene.online.StateActive);
	}

	[Fact]
	public void OnlineAndNativeHideAllButTheBoardTiles()
	{
		Online();
		// Sorted names of the tiles whose renderer is still on.
		Func<string[]> shown = () => scene.tiles.transform.Cast<Transform>().Where(t => t.GetComponent<MeshRenderer>().enabled).Select(t => t.name).OrderBy(n => n).ToArray();
		Run(scene.online, new hideMPNonBoardTiles { tileParent = scene.tiles });
		Assert.Equal(new[] { "DragonTile", "Tile02", "Tile05", "Tile07" }, shown());
		// Re-enables every tile so the native action starts from the same state as the online one.
		foreach (Transform t in scene.tiles.transform) t.GetComponent<MeshRenderer>().enabled = true;
		Run(scene.online, new hideNativeNonBoardTiles { tileParent = scene.tiles });
		Assert.Equal(new[] { "DragonTile", "Tile02", "Tile05", "Tile07" }, shown());
	}

	[Fact]
	public void OnlineAndNativeLayTheLastTilesTheDeckAndTheBoard()
	{
		Online();
		Run(scene.online, new initFreshMPTiles());
		Assert.Equal(new Vector3(31, 0, -58), Tile("Tile02").transform.position);
		// Moved away so the native run must place Tile02 again.
		Tile("Tile02").transform.position = Vector3.zero;
		Run(scene.online, new NativeInitFreshTiles());
		Assert.Equal(new Vector3(31, 0, -58), Tile("Tile02").transform.position);

		// Laying from index 34 places that entry but leaves index 33 at the origin.
		Run(scene.online, new initMPDeckTiles { nextTileIndex = 34 });
		Assert.Equal(Game.gameTiles[34].tilePosition, Tile(Game.gameTiles[34].tileName).transform.position);
		Assert.Equal(Vector3.zero, Tile(Game.gameTiles[33].tileName).transform.position);
		Run(scene.online, new initNativeDeckTiles { nextTileIndex = 33 });
		Assert.Equal(Game.gameTiles[33].tilePosition, Tile(Game.gameTiles[33].tileName).transform.position);
		Run(scene.online, new initNativeTiles());
		// Tile07, a board tile, is expected at (29, 0, -60).
		Assert.Equal(new Vector3(29, 0, -60), Tile("Tile07").transform.position);
	}

	[Fact]
	public void OnlineAndNativeFillTheHandsAndCountTheDealtTiles()
	{
		Online();
		setNextMPTile mpNext = new setNextMPTile { nextTileIndex = new FsmInt() };
		setNativeNextTile nativeNext = new setNativeNextTile { nextTileIndex = new FsmInt() };
		Run(scene.online, new initMPHand { playerObject = scene.players[0], playerIndex = 0, hideMesh = true }, new initNativeHand { playerObject = scene.players[1], playerIndex = 1, hideMesh = true }, mpNext, nativeNext);
		Assert.Equal(Tiles("Tile10", "Tile11", "Tile12"), Listed(scene.players[0], "Tiles"));
		Assert.Equal(Tiles("Tile13", "Tile14", "Tile15"), Listed(scene.players[1], "Tiles"));
		// castShadows is the older boolean form of the shadow setting; hidden hand tiles cast
		// none.
		Assert.False(Tile("Tile15").GetComponent<MeshRenderer>().castShadows);
		// Both count nine dealt tiles, as setNextTile does.
		Assert.Equal(new[] { 9, 9 }, new[] { mpNext.nextTileIndex.Value, nativeNext.nextTileIndex.Value });
	}

	[Fact]
	public void NativeTileAndStoneReadersFillTheirLists()
	{
		scene.Inject(GameScene.Record(stones: "X02X"));
		getNativeTileData tiles = new getNativeTileData { tilesOnBoard = new FsmInt() };
		getNativeUpdatedStones stones = new getNativeUpdatedStones { startGlowObject = scene.starts, senderID = new FsmString(), gameTurn = new FsmInt() };
		Run(scene.online, tiles, stones);
		Assert.Equal(3, tiles.tilesOnBoard.Value);
		Assert.Equal(Game.gameTiles.Select(t => (object)Tile(t.tileName)), Listed(scene.gameManager, "Tiles"));
		// The native reader lists a single null start point for this stones field, while its stone
		// list keeps both seats.
		Assert.Equal(new object[] { null }, Listed("WM Start Points"));
		Assert.Equal(new object[] { scene.stones.transform.Find("Stone - Blue").gameObject, null }, Listed("WM Stones"));
		Assert.Equal(new object[] { "2002", 3 }, new object[] { stones.senderID.Value, stones.gameTurn.Value });
	}

	[Fact]
	public void UpdateNativeTilesPlayedLeavesMyOwnCount()
	{
		scene.Inject(GameScene.Record());
		// The local seat's count is set to 7 before the run.
		scene.players[0].GetComponent<PlayerData>().Tiles = 7;
		Run(scene.online, new updateNativeTilesPlayed { myID = "1001" });
		// The local seat (1001) keeps 7; the other seat takes 1 from the record.
		Assert.Equal(new[] { 7, 1 }, scene.players.Select(p => p.GetComponent<PlayerData>().Tiles));
	}
}
