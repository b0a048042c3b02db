/*
 * Runs the turn-based match actions on the scene's online FSM against match m1, played between the
 * local ID 1001 and 2002. The native data component holding the match is attached to that FSM and
 * published as the Native TBM Manager global. Tests send and refresh turn data and decode it back
 * into tiles, hands, start points and stones. They also check declines, forfeits, outcomes,
 * automatch seats, pictures and match counts. Matchmaker is static, so the constructor resets it
 * and sets the local player before each test, and FailNextWith makes only the following call fail.
 */
using System.Linq;
using System.Text;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TBM;
using UnityEngine;
using Xunit;

public class NativeMatchTests : HostTest
{
	readonly GameScene scene;
	readonly NativeTurnbasedData native;
	readonly UM_TBM_Match match;

	public NativeMatchTests()
	{
		Matchmaker.Reset();
		Matchmaker.LocalPlayerId = "1001";
		scene = new GameScene();
		native = scene.online.gameObject.AddComponent<NativeTurnbasedData>();
		FsmVariables.GlobalVariables.Define<FsmGameObject>("Native TBM Manager").Value = scene.online.gameObject;
		match = Matchmaker.CreateMatch("m1", new UM_TBM_Participant("p_1", "1001", "Ann"), new UM_TBM_Participant("p_2", "2002", "Bea"));
		// p_1 belongs to 1001, the local ID, so the match starts on the local player's turn.
		// ParseGameData loads the match into the native data before any test uses it.
		match.TurnParticipantId = "p_1";
		native.currentMatch = match;
		native.ParseGameData();
	}

	static FsmEvent Ev(string name) { return new FsmEvent(name); }
	/// <summary>
	/// Copies the named list, so later changes to it do not alter the array being asserted.
	/// </summary>
	object[] Listed(GameObject go, string list) { return GameScene.Proxy(go, list).arrayList.ToArray(); }
	/// <summary>
	/// Transform.Find returns null for an unknown name, so asking for a missing tile throws here.
	/// </summary>
	GameObject Tile(string name) { return scene.tiles.transform.Find(name).gameObject; }

	parseNativeData Parse()
	{
		// Fresh output variables are made each time, so no value carries over from an earlier
		// parse.
		parseNativeData parse = new parseNativeData { startParent = scene.starts, boardEnd = GameScene.boardEnd, gameWin = new FsmString(), gamePlayers = new FsmInt(), gameTurn = new FsmInt(), currentPlayerIndex = new FsmInt(), notMyTurn = new FsmBool() };
		Run(scene.online, parse);
		return parse;
	}

	[Fact]
	public void ATurnSentComesBackAsTheSameBoard()
	{
		string turn = scene.LayOutAndBuild();
		// Records the tile positions as laid out, to compare with the board once it is rebuilt
		// from the sent data.
		Vector3[] laid = scene.tiles.transform.Cast<Transform>().Select(t => t.position).ToArray();
		// nextPlayerIndex 1 passes the turn to 2002, so the local player is no longer on turn. The
		// data is stored as ASCII bytes.
		PlayMakerFSM fsm = Run(scene.online, new UpdateMatchData { gameID = "m1", gameData = turn, nextPlayerIndex = 1, automatch = false, finishMatch = false, success = Ev("SENT"), fail = Ev("FAILED") });
		Assert.Equal(turn, Encoding.ASCII.GetString(match.Data));
		Assert.False(match.IsLocalPlayerTurn);

		// Zeroing the tiles and clearing the requests means anything restored later must have come
		// from the refreshed data.
		foreach (Transform t in scene.tiles.transform) t.position = Vector3.zero;
		scene.bank.requests.Clear();
		refreshData refresh = new refreshData { matchID = "m1", matchData = new FsmString(), notMyTurn = new FsmBool(), success = Ev("LOADED"), fail = Ev("FAILED") };
		Run(fsm, refresh);
		Assert.Equal(new object[] { turn, true, turn }, new object[] { refresh.matchData.Value, refresh.notMyTurn.Value, native.gameData });
		parseNativeData parse = Parse();
		// The sent turn decodes to win condition Last, 2 players, turn 3, player index 1, and not
		// the local turn.
		Assert.Equal(new object[] { "Last", 2, 3, 1, true }, new object[] { parse.gameWin.Value, parse.gamePlayers.Value, parse.gameTurn.Value, parse.currentPlayerIndex.Value, parse.notMyTurn.Value });
		requestBank.request game = scene.bank.requests[0];
		Assert.Equal(new[] { 2, 1 }, game.gameTilesPlayed);
		Assert.Equal(new object[] { "1001", "2002" }, Listed(scene.online.gameObject, "Selected IDs"));
		Assert.Equal(new object[] { 2, 1 }, Listed(scene.online.gameObject, "Tiles Placed"));
		Run(scene.online, new initNativeTiles());
		// initNativeTiles puts every tile back exactly where it was laid.
		Assert.Equal(laid, scene.tiles.transform.Cast<Transform>().Select(t => t.position).ToArray());
		// The hands are emptied so that the list checked afterwards holds only what initNativeHand
		// adds: three tiles for player 1.
		foreach (GameObject p in scene.players) GameScene.Proxy(p, "Tiles").arrayList.Clear();
		Run(scene.online, new initNativeHand { playerObject = scene.players[1], playerIndex = 1, hideMesh = false });
		Assert.Equal(new object[] { Tile("Tile13"), Tile("Tile14"), Tile("Tile15") }, Listed(scene.players[1], "Tiles"));
		// Player 1's entry in Tiles Placed above is 1, so zeroing the count shows that the action
		// restores it.
		scene.players[1].GetComponent<PlayerData>().Tiles = 0;
		Run(scene.online, new updateNativeTilesPlayed { myID = "1001" });
		Assert.Equal(1, scene.players[1].GetComponent<PlayerData>().Tiles);
		Assert.Equal(new[] { "STORED", "SENT", "LOADED" }, fsm.Events);
	}

	[Fact]
	public void AnAutomatchWithAnOpenSeatAndAPlayerWithNoStoneYetIsDecoded()
	{
		match.Participants.Add(new UM_TBM_Participant("p_3", "3003", "Cy"));
		native.gameData = "777,3041,!2100,HI002300," + GameScene.Tiles() + ",20,01a";
		// With three participants the decoded player count is 4, yet only two start points and two
		// stones are listed.
		Assert.Equal(4, Parse().gamePlayers.Value);
		Assert.Equal(new object[] { scene.starts.transform.Find("StartGlow43").gameObject, scene.starts.transform.Find("StartGlow44").gameObject }, Listed(scene.online.gameObject, "Start Points"));
		Assert.Equal(new object[] { scene.stones.transform.Find("Stone - Blue").gameObject, scene.stones.transform.Find("Stone - Green").gameObject }, Listed(scene.online.gameObject, "Stones"));
	}

	[Fact]
	public void FakeNativeDataDecodesItsSampleRecord()
	{
		fakeNativeData fake = new fakeNativeData();
		fake.Reset();
		fake.startParent = scene.starts; fake.boardEnd = GameScene.boardEnd;
		fake.gameWin = new FsmString(); fake.gamePlayers = new FsmInt(); fake.gameTurn = new FsmInt(); fake.currentPlayerIndex = new FsmInt();
		Run(scene.online, fake);
		requestBank.request game = scene.bank.requests[0];
		Assert.Equal(new object[] { "Last", 2, 1, 1 }, new object[] { fake.gameWin.Value, fake.gamePlayers.Value, fake.gameTurn.Value, fake.currentPlayerIndex.Value });
		Assert.Equal(new[] { 1, 0 }, game.gameTilesPlayed);
		Assert.Equal(new[] { "StartGlow43", "StartGlow44", "Stone - Blue", "Stone - Green" }, game.gameStartPoints.Concat(game.gameStones));
		// The first decoded tile is Tile29 at (31, 0, -56), and the next three tiles all belong to
		// owner 1.
		Assert.Equal(new requestBank.tile("Tile29", new Vector3(31, 0, -56), Vector3.zero, 21), game.gameTiles[0]);
		Assert.Equal(new[] { 1, 1, 1 }, game.gameTiles.Skip(1).Take(3).Select(t => t.tileOwner));
		Assert.Equal(new[] { "Tile29", "Player 1" }, new[] { game.gameLastTiles.Single(), game.gameLastPlacers.Single() });
		Assert.Equal(Tile("Tile29"), Listed(scene.online.gameObject, "Last Tiles").Single());
		// A third seat with no start point or stone yet gets a fake ID and is left out of those lists.
		string[] fields = fake.fakeData.Value.Split(',');
		// Only fields 1 to 3 are replaced, and the tile fields keep the sample's values.
		fields[1] = "1030"; fields[2] = "!100"; fields[3] = "HI0230";
		fake.fakeData = string.Join(",", fields);
		Run(scene.online, fake);
		// Three IDs come back, but the start point and stone lists still hold two entries each.
		Assert.Equal(3, Listed(scene.online.gameObject, "Selected IDs").Length);
		Assert.Equal(new object[] { scene.starts.transform.Find("StartGlow43").gameObject, scene.starts.transform.Find("StartGlow44").gameObject, scene.stones.transform.Find("Stone - Blue").gameObject, scene.stones.transform.Find("Stone - Green").gameObject }, Listed(scene.online.gameObject, "Start Points").Concat(Listed(scene.online.gameObject, "Stones")));
	}

	[Fact]
	public void ADeclinedPlayerIsReportedAndCrossedOutOfTheData()
	{
		// Declining p_2 marks 2002 as declined, so its check fires DECLINED while the check for
		// 1001 fires PLAYING.
		Matchmaker.Decline("m1", "p_2");
		getNativeDeclined declined = new getNativeDeclined { playerID = "2002", playerDeclined = Ev("DECLINED"), playerNotDeclined = Ev("PLAYING") };
		getNativeDeclined playing = new getNativeDeclined { playerID = "1001", playerDeclined = Ev("DECLINED"), playerNotDeclined = Ev("PLAYING") };
		getNativeDeclinee declinee = new getNativeDeclinee { declinee = new FsmString() };
		PlayMakerFSM fsm = Run(scene.online, declined);
		Run(fsm, playing);
		Run(fsm, declinee);
		Assert.Equal("Bea", declinee.declinee.Value);
		// Both players start as Joined. The first check turns the second entry into Declined and
		// fires CHANGED, and the second check finds nothing new and fires SAME.
		GameScene.Proxy(scene.online.gameObject, "Statuses").arrayList.AddRange(new[] { "Joined", "Joined" });
		getNativePlayerStatus status = new getNativePlayerStatus { arrayID = "Statuses", check = true, declinee = new FsmString(), change = Ev("CHANGED"), noChange = Ev("SAME") };
		Run(fsm, status);
		Assert.Equal(new object[] { "Joined", "Declined" }, Listed(scene.online.gameObject, "Statuses"));
		Assert.Equal("Bea", status.declinee.Value);
		Run(fsm, status);
		updateNativeData update = new updateNativeData { playerStates = "Statuses", data = "777,3021,!21,HI23,x" };
		// The rewritten data string is also stored as the native game data.
		Run(fsm, update);
		Assert.Equal("777,3021,!21,HX2X,x", update.data.Value);
		Assert.Equal(update.data.Value, native.gameData);
		Assert.Equal(new[] { "DECLINED", "PLAYING", "CHANGED", "SAME" }, fsm.Events);
	}

	[Fact]
	public void ForfeitingFinishesTheMatchWithTheRightOutcomes()
	{
		getMatchState state = new getMatchState { matchState = new FsmString() };
		PlayMakerFSM fsm = Run(scene.online, new ForfeitCurrentMatch { success = Ev("FORFEITED"), fail = Ev("FAILED") }, state);
		Host.Frame();
		// Forfeiting on turn marks the local participant Forfeit and the other Won.
		Assert.Equal(new[] { "Forfeit", "Won" }, match.Participants.Select(p => p.Outcome.ToString()));
		// The match state is read again after the frame, where it reports Completed.
		Run(fsm, state);
		Assert.Equal("Completed", state.matchState.Value);
		match.Participants[1].Status = UM_TBM_ParticipantStatus.Declined;
		// With 2002 declined, forfeiting out of turn is expected to give the local participant WON
		// and the declined one FORFEIT.
		Run(fsm, new ForfeitOutOfTurn { success = Ev("FORFEITED"), fail = Ev("FAILED") });
		Assert.Equal(new[] { UM_TBM_Outcome.WON, UM_TBM_Outcome.FORFEIT }, match.Participants.Select(p => p.Outcome));
		Matchmaker.FailNextWith = "Offline";
		Run(fsm, new ForfeitCurrentMatch { success = Ev("FORFEITED"), fail = Ev("FAILED") });
		Assert.Equal(new[] { "FORFEITED", "FORFEITED", "FAILED" }, fsm.Events);
	}

	[Fact]
	public void FinishingAMatchRanksAnAutomatchPlayerByItsParticipant()
	{
		match.Participants[1].Playerid = "-1";
		FsmVariables.GlobalVariables.Define<FsmString>("Win Condition").Value = "Last";
		PlayerData auto = scene.players[1].GetComponent<PlayerData>();
		// Participant p_2 has the automatch ID -1, so its seat's PlayerData carries auto,m1,p_2,
		// which ties the seat to that participant for ranking.
		auto.PlayerID = "auto,m1,p_2";
		auto.Alive = false;
		PlayMakerFSM fsm = Run(scene.online, new UpdateMatchData { gameID = "m1", gameData = "done", finishMatch = true, automatch = false, nextPlayerIndex = 0, success = Ev("FINISHED"), fail = Ev("FAILED") });
		// Under Last, the seat still alive wins. Only the local seat alive gives WON and LOST,
		// swapping which seat is alive gives LOST and WON, and both alive gives TIED and TIED.
		Assert.Equal(new[] { UM_TBM_Outcome.WON, UM_TBM_Outcome.LOST }, match.Participants.Select(p => p.Outcome));
		PlayerData first = scene.players[0].GetComponent<PlayerData>();
		first.Alive = false;
		auto.Alive = true;
		Run(fsm, new UpdateMatchData { gameID = "m1", gameData = "done", finishMatch = true, automatch = false, nextPlayerIndex = 0, success = Ev("FINISHED"), fail = Ev("FAILED") });
		Assert.Equal(new[] { UM_TBM_Outcome.LOST, UM_TBM_Outcome.WON }, match.Participants.Select(p => p.Outcome));
		first.Alive = true;
		Run(fsm, new UpdateMatchData { gameID = "m1", gameData = "done", finishMatch = true, automatch = false, nextPlayerIndex = 0, success = Ev("FINISHED"), fail = Ev("FAILED") });
		Assert.Equal(new[] { UM_TBM_Outcome.TIED, UM_TBM_Outcome.TIED }, match.Participants.Select(p => p.Outcome));
		Assert.Equal(new[] { "FINISHED", "FINISHED", "FINISHED" }, fsm.Events);
	}

	[Fact]
	public void AnAutomatchTurnGoesThroughGooglePlayAndTheFreeSeatsAreFilled()
	{
		match.AutoMatchSlots = 2;
		// nextPlayerIndex 2 points past the two participants, so the turn goes out as an automatch
		// turn, and the data is still stored.
		PlayMakerFSM fsm = Run(scene.online, new UpdateMatchData { gameID = "m1", gameData = "turn", nextPlayerIndex = 2, automatch = true, finishMatch = false, success = Ev("SENT"), fail = Ev("FAILED") });
		Assert.Equal("turn", Encoding.ASCII.GetString(match.Data));
		// The first seating attempt fails, and only the second one fills the seats.
		Matchmaker.FailNextWith = "Offline";
		Run(fsm, new handleAutoMatch { success = Ev("SEATED"), fail = Ev("FAILED") });
		Run(fsm, new handleAutoMatch { success = Ev("SEATED"), fail = Ev("FAILED") });
		// Two participants plus two open slots make 4 seats. The extra seats get the ID automatch
		// and the name Opponent.
		Assert.Equal(4, native.players);
		Assert.Equal(new[] { "1001", "2002", "automatch", "automatch" }, native.playerID.Take(4));
		Assert.Equal(new[] { "Ann", "Bea", "Opponent", "Opponent" }, native.playerName.Take(4));
		Assert.Equal(new[] { "SENT", "FAILED", "SEATED" }, fsm.Events);
	}

	[Fact]
	public void GetPlayerDataNamesSeatsAndAutomatchParticipants()
	{
		match.Participants[1].Playerid = "-1";
		match.Participants[1].DisplayName = "";
		// An automatch participant with no display name is listed as Opponent with the ID auto,
		// then the match ID, then the participant ID.
		native.ParseGameData();
		List(scene.online.gameObject, "Names");
		List(scene.online.gameObject, "IDs");
		Run(scene.online, new getPlayerData { nameArray = "Names", IDArray = "IDs", playerCount = 2 });
		Assert.Equal(new object[] { "Ann", "Opponent" }, Listed(scene.online.gameObject, "Names"));
		Assert.Equal(new object[] { "1001", "auto,m1,p_2" }, Listed(scene.online.gameObject, "IDs"));
	}

	[Fact]
	public void GetPlayerPicLoadsAParticipantsOrAPlayersPicture()
	{
		Texture2D face = new Texture2D(96, 96), big = new Texture2D(512, 512);
		match.Participants[1].ServerSmallPhoto = face;
		getPlayerPic pic = new getPlayerPic { playerID = "auto,m1,p_2", bigPhoto = false, timeOut = 5f, profilePic = new FsmTexture(), success = Ev("PIC"), fail = Ev("NO PIC") };
		// An auto ID is answered from that participant's small photo while the service is not yet
		// connected.
		PlayMakerFSM fsm = Run(pic);
		Assert.Same(face, pic.profilePic.Value);
		UM_GameServiceManager service = UM_GameServiceManager.Instance;
		service.Players.Add(new UM_Player("2002", "Bea") { ServerBigPhoto = big });
		pic.playerID = "2002";
		pic.bigPhoto = true;
		// A plain player ID needs a connected service. The first try fails, and once connected the
		// same action returns the big photo.
		Run(fsm, pic);
		service.ConnectionSate = UM_ConnectionState.CONNECTED;
		Run(fsm, pic);
		Assert.Same(big, pic.profilePic.Value);
		pic.playerID = "automatch";
		// automatch has no picture, so the action fires NO PIC.
		Run(fsm, pic);
		Assert.Equal(new[] { "PIC", "NO PIC", "PIC", "NO PIC" }, fsm.Events);
	}

	[Fact]
	public void GetPlayerPicGivesUpAfterItsTimeOut()
	{
		UM_GameServiceManager.Instance.ConnectionSate = UM_ConnectionState.CONNECTED;
		UM_GameServiceManager.Instance.Players.Add(new UM_Player("2002", "Bea"));
		getPlayerPic pic = new getPlayerPic { playerID = "2002", bigPhoto = false, timeOut = 0.05f, profilePic = new FsmTexture(), success = Ev("PIC"), fail = Ev("NO PIC") };
		PlayMakerFSM fsm = Fsm();
		fsm.EnterState(pic);
		Time.deltaTime = 0.1f;
		// One frame of 0.1 seconds passes the 0.05 timeout, so the action gives up before any
		// picture arrives.
		Host.Frame();
		Assert.Equal(new[] { "NO PIC" }, fsm.Events);
	}

	[Fact]
	public void CountGamesCountsMatchesMyTurnsAndInvitations()
	{
		Matchmaker.CreateMatch("m2", new UM_TBM_Participant("p_1", "2002", "Bea"), new UM_TBM_Participant("p_2", "1001", "Ann")).TurnParticipantId = "p_1";
		Matchmaker.Invitations.Add(new UM_TBM_Invite { Match = Matchmaker.CreateMatch("m3") });
		countGames mine = new countGames { myTurnOnly = true, matches = new FsmInt(), invitations = new FsmInt() };
		countGames all = new countGames { myTurnOnly = false, matches = new FsmInt(), invitations = new FsmInt() };
		// m2's turn belongs to 2002, so with myTurnOnly only m1 counts: 1 match against 2 in all.
		// The one invitation counts either way.
		Run(mine, all);
		Assert.Equal(new[] { 1, 1, 2, 1 }, new[] { mine.matches.Value, mine.invitations.Value, all.matches.Value, all.invitations.Value });
		// A failed request sets both counts to 0.
		Matchmaker.FailNextWith = "Offline";
		Run(all);
		Assert.Equal(new[] { 0, 0 }, new[] { all.matches.Value, all.invitations.Value });
	}

	[Fact]
	public void ListenersHearTheOpponentsTurn()
	{
		GameObject watcher = new GameObject("Watcher");
		var logs = Logs();
		watcher.AddComponent<NativeGameWatcher>();
		listenForUpdates listen = new listenForUpdates { currentMatchOnly = true, newData = new FsmString(), notMyTurn = new FsmBool(), success = Ev("UPDATED"), error = Ev("ERROR") };
		PlayMakerFSM fsm = scene.online, list = Fsm("List");
		fsm.EnterState(listen);
		list.EnterState(new listenForMatchListUpdates { update = Ev("LIST") });
		// p_1 is the local participant, so the update reports notMyTurn false, and the new data
		// becomes the native game data.
		Matchmaker.TakeTurnAs("m1", "777,4020,!22,HI23", "p_1");
		Host.Frame();
		Assert.Equal(new object[] { "777,4020,!22,HI23", false, "777,4020,!22,HI23" }, new object[] { listen.newData.Value, listen.notMyTurn.Value, native.gameData });
		Assert.Equal(new[] { "UPDATED" }, fsm.Events);
		Assert.Equal(new[] { "LIST" }, list.Events);
		Assert.Contains("Game Data : 777,4020,!22,HI23", logs);
	}

	[Fact]
	public void ActionsLeftBeforeTheirReplyHearNothingLater()
	{
		match.AutoMatchSlots = 1;
		PlayMakerFSM[] fsms = EnteredThenLeft(new ShowMatchMakingUI { manager = scene.online.gameObject, minPlayers = 2, maxPlayers = 2, success = Ev("FOUND"), fail = Ev("FAILED"), cancel = Ev("CANCEL") },
			new ShowMultiplayerInbox { manager = scene.online.gameObject, success = Ev("ACCEPTED"), fail = Ev("FAILED"), cancel = Ev("CLOSED") },
			new handleAutoMatch { manager = Target(scene.online.gameObject), success = Ev("SEATED"), fail = Ev("FAILED") },
			new listenForMatchListUpdates { update = Ev("LIST") },
			new listenForUpdates { manager = Target(scene.online.gameObject), currentMatchOnly = true, newData = new FsmString(), notMyTurn = new FsmBool(), success = Ev("UPDATED"), error = Ev("ERROR") });
		// Each FSM was left before this turn arrives, and each is expected to record only BACK.
		Matchmaker.TakeTurnAs("m1", "777,4020,!22,HI23", "p_1");
		Host.Frame();
		Assert.All(fsms, f => Assert.Equal(new[] { "BACK" }, f.Events));
	}

	[Fact]
	public void RematchAndTheMatchScreensBringInANewMatch()
	{
		PlayMakerFSM remake = Run(new rematch { manager = scene.online.gameObject, matchID = "m1", success = Ev("REMATCH"), fail = Ev("FAILED") });
		Host.Frame();
		// The rematch becomes the current match, named after the old ID with -rematch added, and
		// starts on the local turn.
		Assert.Equal(new object[] { "m1-rematch", true }, new object[] { native.gameID, native.currentMatch.IsLocalPlayerTurn });
		Matchmaker.Invitees.Add(new UM_TBM_Participant("p_2", "3003", "Cy"));
		PlayMakerFSM find = Run(new ShowMatchMakingUI { manager = scene.online.gameObject, minPlayers = 4, maxPlayers = 8, success = Ev("FOUND"), fail = Ev("FAILED"), cancel = Ev("CANCEL") });
		// One invitee with a minimum of 4 gives 2 seated players, with the invitee second, and 2
		// automatch slots.
		Assert.Equal(new object[] { 2, "Cy", 2 }, new object[] { native.players, native.playerName[1], native.currentMatch.AutoMatchSlots });
		// With no invitees, the matchmaking screen ends as cancelled.
		Matchmaker.Invitees = null;
		PlayMakerFSM cancel = Run(new ShowMatchMakingUI { manager = scene.online.gameObject, minPlayers = 2, maxPlayers = 2, success = Ev("FOUND"), fail = Ev("FAILED"), cancel = Ev("CANCEL") });
		Matchmaker.Invitations.Add(new UM_TBM_Invite { Match = Matchmaker.CreateMatch("m9", new UM_TBM_Participant("p_1", "4004", "Di"), new UM_TBM_Participant("p_2", "1001", "Ann")) });
		PlayMakerFSM accept = Run(new ShowMultiplayerInbox { manager = scene.online.gameObject, success = Ev("ACCEPTED"), fail = Ev("FAILED"), cancel = Ev("CLOSED") });
		// Accepting the invitation makes m9 the current game.
		Assert.Equal("m9", native.gameID);
		PlayMakerFSM close = Run(new ShowMultiplayerInbox { manager = scene.online.gameObject, success = Ev("ACCEPTED"), fail = Ev("FAILED"), cancel = Ev("CLOSED") });
		Assert.Equal(new[] { "REMATCH", "FOUND", "CANCEL", "ACCEPTED", "CLOSED" }, new[] { remake, find, cancel, accept, close }.Select(f => f.Events.Single()));
	}

	[Fact]
	public void SetGroupAndTheIosScreenNeedNoReply()
	{
		// setGroup stores 3 in Matchmaker.Group. Neither action raises an event, and the state
		// ends without waiting.
		PlayMakerFSM fsm = Run(new setGroup { group = 3 }, new showIosMatchMakingUI { minPlayers = 2, maxPlayers = 4, success = Ev("FOUND"), fail = Ev("FAILED") });
		Assert.Equal(3, Matchmaker.Group);
		Assert.False(fsm.StateActive);
		Assert.Empty(fsm.Events);
	}
}
