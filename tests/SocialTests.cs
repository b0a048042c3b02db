using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class SocialTests : HostTest, IDisposable
{
	readonly GameScene scene;
	readonly GameObject cleaner;

	public SocialTests()
	{
		// A fresh folder per test keeps files written by one test, such as the local requests or a
		// save, from being seen by another; Dispose deletes it recursively.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		// FB.Graph is static, so it is cleared here or requests and friends from an earlier test
		// would still be there.
		FB.Graph.Clear();
		FB.IsLoggedIn = true;
		// This must match the myID that Fetch gives the action, because the tests treat requests
		// as the player's own by this id.
		FB.Graph.MyID = "1001";
		scene = new GameScene();
		// Several actions find these lists by name on the "Game Cleaner" child, so the lists are
		// created empty before any test runs.
		cleaner = Child(scene.online.gameObject, "Game Cleaner");
		List(cleaner, "Completed");
		List(cleaner, "Active Games");
	}

	public void Dispose() { Directory.Delete(Application.persistentDataPath, true); }

	/// <summary>
	/// Pads the day to two digits, so 9 becomes "09". A larger day gives a later creation time,
	/// which the tests use to order requests.
	/// </summary>
	static string Created(int day) { return "2026-12-" + day.ToString("00") + "T10:00:00+0000"; }
	static FsmEvent Ev(string name) { return new FsmEvent(name); }
	/// <summary>
	/// Sets both flags so the next graph call fails and never sends its answer; the tests expect
	/// the action to report FAILED anyway.
	/// </summary>
	static void DropNextReply() { FB.Graph.FailNextWith = "Offline"; FB.Graph.FailWithNoReply = true; }

	/// <summary>
	/// Builds a ready GetFacebookAppRequests whose count outputs and three events the asserts read
	/// back.
	/// </summary>
	GetFacebookAppRequests Fetch()
	{
		GetFacebookAppRequests get = new GetFacebookAppRequests();
		// Reset runs first, so the values set below are the ones the action uses.
		get.Reset();
		get.boardEnd = GameScene.boardEnd; get.myID = "1001"; get.requestCount = new FsmInt(); get.GIPCount = new FsmInt();
		get.success = Ev("OK"); get.theSame = Ev("SAME"); get.failed = Ev("FAILED");
		return get;
	}

	[Fact]
	public void GetFacebookAppRequestsSplitsGamesByWhoseTurnAndDropsStaleOnes()
	{
		// Request 10001 is the newest record for game GameScene.GameID. Request 10000 is an older
		// record for the same game and is expected to be dropped.
		FB.Graph.AddAppRequest("10001", Created(10), "2002", "Bea", "Your move", GameScene.Record("3020"));
		FB.Graph.AddAppRequest("10000", Created(9), "2002", "Bea", "Old move", GameScene.Record("2020"));
		// Takes the standard record, skips its first GameID.Length + 6 characters and puts a
		// different game id and prefix in front. The test expects this request among the GIPs and
		// not among the requests.
		FB.Graph.AddAppRequest("10002", Created(11), "2002", "Bea", "Waiting", "888,3021," + GameScene.Record().Substring(GameScene.GameID.Length + 6));
		FB.Graph.AddAppRequest("10003", Created(12), "2002", "Bea", "No", "DECLINED");
		// Game 999 goes on the cleaner's Completed list, so request 10004 for that game is stale.
		// Request 10003 with DECLINED is dropped as well.
		GameScene.Proxy(cleaner, "Completed").arrayList.Add("999");
		FB.Graph.AddAppRequest("10004", Created(12), "2002", "Bea", "Done", "999,3a20,x");
		GetFacebookAppRequests get = Fetch();
		PlayMakerFSM fsm = Run(scene.online, get);
		// Of the five requests, only 10001 stays as a request and only game 888 as a GIP, so both
		// counts are 1.
		Assert.Equal(new[] { "10001" }, scene.bank.requests.Select(r => r.requestID));
		Assert.Equal(new[] { "888" }, scene.bank.GIPs.Select(r => r.gameID));
		Assert.Equal(new[] { 1, 1 }, new[] { get.requestCount.Value, get.GIPCount.Value });
		// The stale requests are deleted from the graph one frame later, not during Run; after
		// that frame only 10001 and 10002 are left.
		Host.Frame();
		Assert.Equal(new[] { "10001", "10002" }, FB.Graph.AppRequests.Select(r => (string)r["id"]));
		// The deletions changed the graph's answer; asked again unchanged, it is the same.
		Run(fsm, get);
		// This second unchanged fetch gets the same answer and raises SAME, not OK.
		Run(fsm, get);
		Assert.Equal(new[] { "OK", "OK", "SAME" }, fsm.Events);
		// A new request along with an error: the failure wins, and requestCount is set back to 0.
		FB.Graph.FailNextWith = "Session expired";
		FB.Graph.AddAppRequest("10005", Created(13), "2002", "Bea", "New", GameScene.Record("4020"));
		Run(fsm, get);
		Assert.Equal("FAILED", fsm.Events.Last());
		Assert.Equal(0, get.requestCount.Value);
		// A call that is never answered still ends in FAILED, as the fifth event shows.
		DropNextReply();
		Run(fsm, get);
		Assert.Equal(new[] { "OK", "OK", "SAME", "FAILED", "FAILED" }, fsm.Events);
	}

	[Fact]
	public void LocalGamesAreSavedLoadedWithTheRequestsAndDeleted()
	{
		// Saving writes locReqs.tsu under the per-test folder.
		saveLocalRequest save = new saveLocalRequest { myID = "1001", myName = "Al", gameData = GameScene.Record("3120") };
		Run(scene.online, save);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "locReqs.tsu")));
		// A second save for game 000999. The original game is then deleted and saved again, which
		// tests that delete and re-save keep the local list right.
		save.gameData = GameScene.Record("3120").Replace(GameScene.GameID, "000999");
		Run(scene.online, save);
		Run(scene.online, new deleteLocalRequest { gameID = GameScene.GameID });
		save.gameData = GameScene.Record("3120");
		Run(scene.online, save);
		// The test expects the "Fake" request ids in this order: Fake001 first, then Fake000.
		Assert.Equal(new[] { "Fake001", "Fake000" }, scene.bank.localRequests.Select(r => r.requestID));
		GetFacebookAppRequests get = Fetch();
		Run(scene.online, get);
		// The fetch merges local games into the request list. The local one has the player's own
		// id as sender and keeps the record's request id and win condition.
		requestBank.request local = scene.bank.requests.Single(r => r.gameID == GameScene.GameID);
		Assert.Equal(new[] { "Fake000", "1001", "Longest" }, new[] { local.requestID, local.senderID, local.gameWin });
		Run(scene.online, new deleteLocalRequest { gameID = GameScene.GameID });
		// After the delete, a new fetch returns only the 000999 game, so the deleted game's
		// request is gone.
		Run(scene.online, get);
		Assert.Equal("000999", scene.bank.requests.Single().gameID);
	}

	[Fact]
	public void GetActiveGamesListsEachGameOnce()
	{
		// Game 111 has two requests; the test expects it listed once, in the order games first
		// appear.
		FB.Graph.AddAppRequest("10001", Created(1), "2002", "Bea", "", "111,3020");
		FB.Graph.AddAppRequest("10002", Created(2), "2002", "Bea", "", "111,4021");
		FB.Graph.AddAppRequest("10003", Created(3), "2002", "Bea", "", "222,1020");
		PlayMakerFSM fsm = Run(scene.online, new GetActiveGames { theCleaner = Target(cleaner), success = Ev("OK"), failed = Ev("FAILED") });
		Assert.Equal(new object[] { "111", "222" }, GameScene.Proxy(cleaner, "Active Games").arrayList.ToArray());
		Assert.Equal(new[] { "OK" }, fsm.Events);
	}

	[Fact]
	public void DeleteActionsRemoveWhatTheyNameAndNoMore()
	{
		// Requests a, b and c belong to game 111 and d to game 222, so deleting by game can be
		// checked to stop at its own game.
		foreach (string id in new[] { "a", "b", "c", "d" }) FB.Graph.AddAppRequest(id, Created(1), "2002", "Bea", "", (id == "d" ? "222" : "111") + ",3020");
		PlayMakerFSM fsm = Run(new DeleteFacebookAppRequest { requestID = "a", success = Ev("OK"), failed = Ev("FAILED") });
		Assert.Equal(new[] { "b", "c", "d" }, FB.Graph.AppRequests.Select(r => (string)r["id"]));
		// Game-wide deletion shows up in the graph only after the next frame.
		Run(fsm, new DeleteGameAppRequests { gameID = "111", success = Ev("OK"), failed = Ev("FAILED") });
		Host.Frame();
		Assert.Equal(new[] { "d" }, FB.Graph.AppRequests.Select(r => (string)r["id"]));
		// If the delete-all call fails, nothing is removed and the one request stays.
		FB.Graph.FailNextWith = "Offline";
		Run(fsm, new DeleteFacebookAppRequests { success = Ev("OK"), failed = Ev("FAILED") });
		Assert.Single(FB.Graph.AppRequests);
		DropNextReply();
		Run(fsm, new DeleteFacebookAppRequests { success = Ev("OK"), failed = Ev("FAILED") });
		DropNextReply();
		// Neither delete-all nor delete-by-game removes anything when the reply is dropped. Both
		// raise FAILED.
		Run(fsm, new DeleteGameAppRequests { gameID = "222", success = Ev("OK"), failed = Ev("FAILED") });
		Assert.Single(FB.Graph.AppRequests);
		Run(fsm, new DeleteFacebookAppRequests { success = Ev("OK"), failed = Ev("FAILED") });
		// A successful delete-all also finishes a frame later and leaves the graph empty.
		Host.Frame();
		Assert.Empty(FB.Graph.AppRequests);
		Assert.Equal(new[] { "OK", "OK", "FAILED", "FAILED", "FAILED", "OK" }, fsm.Events);
	}

	[Fact]
	public void FillFriendBankAddsTheFriendsTheGraphGives()
	{
		friendBank bank = scene.online.gameObject.AddComponent<friendBank>();
		FB.Graph.AddFriend("Ann Lee", "11", "http://pics/11.png");
		FB.Graph.AddFriend("Bo", "22", "http://pics/22.png");
		FillFriendBank fill = new FillFriendBank();
		fill.Reset();
		// With a limit of 1, only the first friend the graph gives is added, though two are there.
		fill.numberOfFriends = 1;
		fill.success = Ev("OK");
		fill.failed = Ev("FAILED");
		Run(scene.online, fill);
		Assert.Equal(new friendBank.friend("Ann Lee", "11", "http://pics/11.png"), bank.friends.Single());
		// Both an error from the graph and a logged-out user make the action raise FAILED.
		FB.Graph.FailNextWith = "Token expired";
		Run(scene.online, fill);
		FB.IsLoggedIn = false;
		Run(scene.online, fill);
		Assert.Equal(new[] { "OK", "FAILED", "FAILED" }, scene.online.Events);
	}

	[Fact]
	public void GetFacebookPicAndCheckWebTextDownloadFromTheServer()
	{
		using (LocalServer server = new LocalServer())
		{
			// The picture is asked for by user id at 200 by 200 pixels, so the texture comes back
			// 200 by 200.
			GetFacebookPic pic = new GetFacebookPic { userID = "1001", storeTexture = new FsmTexture(), errorString = new FsmString(), progress = new FsmFloat(), isDone = Ev("PIC"), isError = Ev("NO PIC") };
			CheckWebText text = new CheckWebText { URL = "http://news.example/motd.txt", text = new FsmString(), error = Ev("ERROR"), complete = Ev("TEXT") };
			PlayMakerFSM fsm = Run(pic);
			Run(fsm, text);
			Assert.Equal(new[] { 200, 200 }, new[] { pic.storeTexture.Value.width, pic.storeTexture.Value.height });
			Assert.Equal("OK", text.text.Value);
			// An address the server cannot serve gives ERROR in place of TEXT.
			Run(fsm, new CheckWebText { URL = "http://news.example/missing.txt", text = new FsmString(), error = Ev("ERROR"), complete = Ev("TEXT") });
			Assert.Equal(new[] { "PIC", "TEXT", "ERROR" }, fsm.Events);
			Assert.Contains("/1001/picture?type=square&height=200&width=200", server.Requests);
		}
	}

	[Fact]
	public void PushSendFacebookSendsTheTextsInNineLanguagesToTheRecipients()
	{
		using (LocalServer server = new LocalServer())
		{
			pushSendFacebook push = new pushSendFacebook();
			push.Reset();
			// Two comma-separated targets turn into recipient0, recipient1 and recipCount=2 in the
			// query.
			push.messageType = msgType.poke; push.gameID = "777"; push.myName = "Ann Lee"; push.myID = "1001"; push.targetIDs = "2002,3003";
			push.debugText = new FsmString(); push.success = Ev("SENT"); push.failed = Ev("FAILED");
			// The action writes the full URL to this global, so the global is defined before the
			// run.
			FsmVariables.GlobalVariables.Define<FsmString>("Global Debug Text");
			PlayMakerFSM fsm = Run(scene.online, push);
			Assert.Equal(new[] { "SENT" }, fsm.Events);
			Assert.Equal("OK", push.debugText.Value);
			// Decodes the one request the server received, so the localized texts can be compared
			// as plain characters.
			string query = Uri.UnescapeDataString(server.Requests.Single());
			// The short display name comes from the first word of myName, and the query begins
			// with the English and French texts.
			Assert.StartsWith("/push/tsuro9.php?en=Ann is waiting for you to play!&fr=Ann attend que vous jouiez !", query);
			Assert.Contains("&ko=Ann님이 당신의 차례를 기다리고 있습니다!&gameID=777&picID=1001&recipient0=2002&recipient1=3003&recipCount=2", query);
			// The global holds the service's host followed by the same path and query the server
			// received.
			Assert.Equal("https://studio.example" + server.Requests.Single(), FsmVariables.GlobalVariables.FindFsmString("Global Debug Text").Value);
		}
	}

	[Fact]
	public void ClipboardPastesTheLastCopy()
	{
		pasteFromClipboard paste = new pasteFromClipboard { pasteText = new FsmString() };
		// Copying twice and then pasting gives back only the second value.
		Run(new copyToClipboard { copyText = "777" }, new copyToClipboard { copyText = "888" }, paste);
		Assert.Equal("888", paste.pasteText.Value);
	}

	[Fact]
	public void PushRegistrationAndTagsReachOneSignal()
	{
		// A tag whose data is empty is not sent, and registration succeeds with a single OK.
		PlayMakerFSM fsm = Run(new pushSendTag { key = "player", data = "1001" }, new pushSendTag { key = "empty", data = "" }, new pushRegistration { success = Ev("OK"), failed = Ev("FAILED") });
		Assert.True(OneSignal.Registered);
		Assert.Equal("1001", OneSignal.Tags["player"]);
		Assert.False(OneSignal.Tags.ContainsKey("empty"));
		Assert.Equal(new[] { "OK" }, fsm.Events);
	}

	[Fact]
	public void GetCenteredLeaderboardListsScoresAroundThePlayer()
	{
		// The friend list is static, so it is cleared before the one friend is added.
		PlayFabClientAPI.FriendIDs.Clear();
		// Five entries with scores 100 to 500. Entry 1 has an empty display name, which tests the
		// fallback name.
		PlayFabClientAPI.Leaderboards["Length"] = Enumerable.Range(1, 5).Select(i => new PlayerLeaderboardEntry { PlayFabId = "P" + i + "ABCD", DisplayName = i == 1 ? "" : "Player " + i, StatValue = 100 * i, Profile = new PlayerProfileModel { AvatarUrl = "http://pics/" + i } }).ToList();
		PlayFabClientAPI.PlayerID = "P3ABCD";
		PlayFabClientAPI.FriendIDs.Add("P1ABCD");
		GetCenteredLeaderboard get = new GetCenteredLeaderboard();
		get.Reset();
		// PlayerRef starts at -1 so the test can see the action set it.
		get.StatisticName = "Length"; get.PlayerID = "P3ABCD"; get.MaxResults = 3; get.friendsOnly = false; get.PlayerRef = -1;
		get.ScoreArray = "Scores"; get.AvatarURLArray = "Avatars"; get.NameArray = "Names";
		get.successEvent = Ev("OK"); get.failureEvent = Ev("FAILED"); get.errorMessage = new FsmString(); get.errorCode = new FsmInt();
		foreach (string list in new[] { "Scores", "Avatars", "Names" }) List(scene.online.gameObject, list);
		FsmVariables.GlobalVariables.Define<FsmGameObject>("Localisation Manager");
		Run(scene.online, get);
		// Asking for three entries centred on P3 (score 300) gives 400, 300, 200, highest first.
		// The player is the middle one, so PlayerRef is 1.
		Assert.Equal(new object[] { 400, 300, 200 }, GameScene.Proxy(scene.online.gameObject, "Scores").arrayList.ToArray());
		Assert.Equal(1, get.PlayerRef.Value);
		get.friendsOnly = true;
		Run(scene.online, get);
		// With friendsOnly, only the player and friend P1 remain. P1 has no display name, so its
		// name is "Player " plus the first four characters of its id.
		Assert.Equal(new object[] { "Player 3", "Player P1AB" }, GameScene.Proxy(scene.online.gameObject, "Names").arrayList.ToArray());
		PlayFabClientAPI.FailNextWith = new PlayFabError { Error = PlayFabErrorCode.ServiceUnavailable, ErrorMessage = "Down" };
		Run(scene.online, get);
		// On failure, the action copies the error message and the error code into its outputs.
		Assert.Equal(new object[] { "Down", 1123 }, new object[] { get.errorMessage.Value, get.errorCode.Value });
		Assert.Equal(new[] { "OK", "OK", "FAILED" }, scene.online.Events);
	}

	[Fact]
	public void RejoinListRoomAsksToRejoinOnlyWhenReady()
	{
		// While not connected and ready, the action raises STOP and sends no join request.
		PhotonNetwork.connectedAndReady = false;
		RejoinListRoom rejoin = new RejoinListRoom { roomName = "room-7", result = new FsmBool(), willProceed = Ev("GO"), willNotProceed = Ev("STOP") };
		PlayMakerFSM fsm = Run(rejoin);
		PhotonNetwork.connectedAndReady = true;
		Run(fsm, rejoin);
		EnterRoomParams join = PhotonNetwork.networkingPeer.JoinRequests.Last();
		// Once ready, it sends a rejoin-only request for the named room in the "automatchLobby"
		// async random lobby and sets result to true.
		Assert.Equal(new object[] { "room-7", true, "automatchLobby", LobbyType.AsyncRandomLobby }, new object[] { join.RoomName, join.RejoinOnly, join.Lobby.Name, join.Lobby.Type });
		Assert.True(rejoin.result.Value);
		Assert.Equal(new[] { "STOP", "GO" }, fsm.Events);
	}

	[Fact]
	public void UpdateInviteTextNamesTheOthersAndTheMode()
	{
		PlayMakerFSM fsm = Fsm("Online Manager");
		List(fsm.gameObject, "Selected Names", "Ann", "Bo", "Cy", "Di", "Ed");
		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		// playerIndex 1 leaves out the second name. The other four are joined with commas and a
		// final "and", and the mode is followed by " Loops".
		Run(fsm, new UpdateInviteText { playerObject = fsm.gameObject, playerIndex = 1, winCondition = "Most", labelObject = label.gameObject });
		Assert.Equal("Ann, Cy, Di and Ed have invited you to play Most Loops.", label.text);
	}

	/// <summary>
	/// Builds a panel with the child names the tab actions look up: a label, an icon with a
	/// "Background" sprite, and a photo sprite.
	/// </summary>
	static GameObject Tab(string label, string icon, string photo)
	{
		GameObject panel = new GameObject("Panel");
		Child(panel, label).AddComponent<UILabel>();
		Child(Child(panel, icon), "Background").AddComponent<UISprite>();
		Child(panel, photo).AddComponent<UISprite>();
		return panel;
	}

	/// <summary>
	/// Makes a bare PlayerData with the given name and colour on a new object of that name.
	/// </summary>
	static PlayerData Player(string name, Color colour)
	{
		PlayerData p = new GameObject(name).AddComponent<PlayerData>();
		p.PlayerName = name;
		p.PlayerCol = colour;
		return p;
	}

	[Fact]
	public void UpdatePlayerTabShowsTheScoreOnceNamedOrTheRenameHint()
	{
		// One tile, which tests the singular "1 tile" label.
		PlayerData p = Player("Ann", Color.red);
		p.Tiles = 1;
		GameObject panel = Tab("Label - Player", "Player Icon", "Player Photo");
		FsmVariables.GlobalVariables.Define<FsmInt>("Turn Check");
		UpdatePlayerTab tab = new UpdatePlayerTab { PlayerObject = p.gameObject, panelObject = panel, winCondition = "Last", gameMode = "Multiplayer" };
		Run(tab);
		// The name is shown in the player's colour as a hex tag. Without CustomName, the second
		// line is the rename hint and not the score.
		Assert.Equal("[FF0000]Ann[-]\n[666666]Rename Player[-]", panel.transform.Find("Label - Player").GetComponent<UILabel>().text);
		p.CustomName = true;
		p.GotPicture = true;
		Run(tab);
		Assert.Equal("[FF0000]Ann[-]\n[666666]1 tile[-]", panel.transform.Find("Label - Player").GetComponent<UILabel>().text);
		// Once there is a picture, the icon is hidden and the photo sprite is named after the
		// player.
		Assert.Equal(new object[] { false, "Ann" }, new object[] { panel.transform.Find("Player Icon").gameObject.activeSelf, panel.transform.Find("Player Photo").GetComponent<UISprite>().spriteName });
	}

	[Fact]
	public void UpdateTurnEndTextAndScoreboardHeightDressThePanels()
	{
		GameObject panel = Tab("Label - Pass", "Icon - Next Player", "Photo - Next Player");
		UISprite board = new GameObject("Board").AddComponent<UISprite>();
		Run(new UpdateTurnEndText { LastPlayerObject = Player("Ann", Color.red).gameObject, NextPlayerObject = Player("Bo", Color.black).gameObject, panelObject = panel }, new UpdateScoreboardHeight { background = board.gameObject, playerCount = 3 });
		// The next player's name is shown in that player's colour.
		Assert.Equal("Hand the device to\n[000000]Bo[-]", panel.transform.Find("Label - Pass").GetComponent<UILabel>().text);
		// The next player's icon background is set to mid grey.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), panel.transform.Find("Icon - Next Player").GetChild(0).GetComponent<UISprite>().color);
		// Three players at 96 each, two 16 gaps and an 84 base: 288 + 32 + 84 = 404.
		Assert.Equal(3 * 96 + 2 * 16 + 84, board.height);
	}

	// The board as SaveGame reads it and LoadGame rebuilds it: managers, decks, tiles, stones and the pools.
	sealed class Board
	{
		/// <summary>
		/// The object names match what SaveGame and LoadGame look for.
		/// </summary>
		public readonly GameObject manager = new GameObject("Game Manager"), dealer = new GameObject("Tile Dealer"), front = new GameObject("Deck Front"), back = new GameObject("Deck Back");
		public readonly GameObject saves = new GameObject("Save Manager"), tiles = new GameObject("Tiles"), stones = new GameObject("Stones"), pool = new GameObject("Player Pool"), splines = new GameObject("Spline Pool");
		public readonly PlayMakerFSM game, deal;

		public Board()
		{
			game = manager.AddComponent<PlayMakerFSM>();
			game.FsmName = "Game Manager";
			deal = dealer.AddComponent<PlayMakerFSM>();
			deal.FsmName = "Tile Dealer";
			// "Dead Player Count" is defined on both the game and dealer FSMs.
			foreach (string v in new[] { "Player Count", "Dead Player Count" }) game.FsmVariables.Define<FsmInt>(v);
			foreach (string v in new[] { "Next Tile Index", "Players Left", "Dead Player Count" }) deal.FsmVariables.Define<FsmInt>(v);
			deal.FsmVariables.Define<FsmGameObject>("Current Player");
			Child(manager, "Players");
			Child(manager, "Virtual Splines");
			// Five tiles named Tile00 to Tile04, so Tile(i) returns the i-th child.
			for (int i = 0; i < 5; i++) Child(tiles, "Tile0" + i);
			Child(stones, "Stone - Red");
			Child(stones, "Stone - Blue");
			// Two pooled players, each with its lists and a pooled spline, for LoadGame to take
			// from.
			for (int i = 0; i < 2; i++)
			{
				GameObject p = Child(pool, "Pooled Player");
				p.AddComponent<PlayerData>();
				List(p, "Tiles");
				List(p, "Passed Nodes");
				Child(splines, "Pooled Spline").AddComponent<vSplinePos>();
			}
		}

		public GameObject Tile(int i) { return tiles.transform.GetChild(i).gameObject; }

		/// <summary>
		/// Uses reflection to set whichever known fields T has: string and int fields get new
		/// variables, and object fields get the matching board object by position in two parallel
		/// arrays.
		/// </summary>
		public T Action<T>() where T : ArrayListActions, new()
		{
			T a = new T();
			foreach (var f in new[] { "GameMode", "WinCondition", "NumberOfPlayers", "GameManager", "TileDealer", "DeckFront", "DeckBack", "SaveManager", "Tiles", "Stones", "PlayerPool", "vSplinePool" })
			{
				var field = typeof(T).GetField(f);
				// Fields T does not declare are skipped, so SaveGame and LoadGame can have
				// different field sets.
				if (field == null) continue;
				object v = f == "GameMode" || f == "WinCondition" ? (object)new FsmString() : f == "NumberOfPlayers" ? (object)new FsmInt()
					: new FsmGameObject { Value = new[] { manager, dealer, front, back, saves, tiles, stones, pool, splines }[Array.IndexOf(new[] { "GameManager", "TileDealer", "DeckFront", "DeckBack", "SaveManager", "Tiles", "Stones", "PlayerPool", "vSplinePool" }, f)] };
				field.SetValue(a, v);
			}
			// ifError is set without a null check, so every T used here must declare it or
			// SetValue throws.
			typeof(T).GetField("ifError").SetValue(a, new FsmEvent("ERROR"));
			return a;
		}
	}

	[Fact]
	public void SaveGameThenLoadGameRestoresTheMatch()
	{
		Board board = new Board();
		board.front.transform.position = new Vector3(1, 2, 3);
		board.game.FsmVariables.Define<FsmInt>("Player Count").Value = 2;
		board.deal.FsmVariables.Define<FsmInt>("Next Tile Index").Value = 4;
		// The deck holds tiles 0 to 3, and only tile 2 is placed. Its position and 270-degree turn
		// should come back after loading.
		List(board.manager, "Tiles", board.Tile(0), board.Tile(1), board.Tile(2), board.Tile(3));
		List(board.manager, "Placed Tiles", board.Tile(2));
		board.Tile(2).transform.position = new Vector3(5, 0, -50);
		board.Tile(2).transform.eulerAngles = new Vector3(0, 270, 0);
		GameObject[] seats = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			seats[i] = Child(board.manager.transform.Find("Players").gameObject, "Player " + (i + 1));
			PlayerData d = seats[i].AddComponent<PlayerData>();
			d.PlayerName = i == 0 ? "Ann" : "Bo"; d.PlayerID = "100" + i; d.Alive = i == 0; d.PlayerCol = Color.red; d.AI = Tordevik.Tsuro.AIType.Hard; d.Tiles = 3 + i; d.PlayerStoneFacing = "Up";
			d.PlayerStone = board.stones.transform.GetChild(i).gameObject;
			d.PlayerStone.transform.position = new Vector3(i, 0, -48);
			// The null slot in each hand must come back as null in the same place.
			List(seats[i], "Tiles", board.Tile(i), null, board.Tile(3));
			List(seats[i], "Passed Nodes", "03(05,12)");
		}
		// Only the first player gets a path with vPos 0.25. The second is dead and should load
		// with no path.
		seats[0].GetComponent<PlayerData>().PlayerPath = new GameObject("Player Spline 001");
		seats[0].GetComponent<PlayerData>().PlayerPath.AddComponent<vSplinePos>().vPos = 0.25f;
		List(board.manager, "Players", seats[0], seats[1]);
		board.deal.FsmVariables.Define<FsmGameObject>("Current Player").Value = seats[1];
		List(board.saves, "Split Splines", "Path001");
		List(board.saves, "Split Points", 0.5f);
		SaveGame save = board.Action<SaveGame>();
		save.GameMode.Value = "Multiplayer"; save.WinCondition.Value = "Most"; save.NumberOfPlayers.Value = 2;
		Run(board.saves.AddComponent<PlayMakerFSM>(), save);

		// A new scene and a new Board, so everything checked after this has to come from the save
		// file.
		Host.NewScene();
		Board fresh = new Board();
		// The lists LoadGame fills must already exist.
		foreach (string list in new[] { "Tiles", "Placed Tiles", "Players" }) List(fresh.manager, list);
		foreach (string list in new[] { "Split Splines", "Split Points", "Start Positions", "Start Angles" }) List(fresh.saves, list);
		LoadGame load = fresh.Action<LoadGame>();
		PlayMakerFSM fsm = Run(fresh.saves.AddComponent<PlayMakerFSM>(), load);
		// A good load raises no event, not even ERROR.
		Assert.Empty(fsm.Events);
		Assert.Equal(new object[] { "Multiplayer", "Most", 2, 4, 2 }, new object[] { load.GameMode.Value, load.WinCondition.Value, load.NumberOfPlayers.Value, fresh.deal.FsmVariables.GetFsmInt("Next Tile Index").Value, fresh.game.FsmVariables.GetFsmInt("Player Count").Value });
		Assert.Equal(new Vector3(1, 2, 3), fresh.front.transform.position);
		Assert.Equal(new Vector3(5, 0, -50), fresh.Tile(2).transform.position);
		Assert.Equal(270f, fresh.Tile(2).transform.eulerAngles.y, 3);
		Transform players = fresh.manager.transform.Find("Players");
		PlayerData ann = players.Find("Player 1").GetComponent<PlayerData>(), bo = players.Find("Player 2").GetComponent<PlayerData>();
		Assert.Equal(new object[] { "Ann", "1000", true, Color.red, Tordevik.Tsuro.AIType.Hard, 3, "Up", "Stone - Red" }, new object[] { ann.PlayerName, ann.PlayerID, ann.Alive, ann.PlayerCol, ann.AI, ann.Tiles, ann.PlayerStoneFacing, ann.PlayerStone.name });
		Assert.Equal(new object[] { "Bo", false, 4, null }, new object[] { bo.PlayerName, bo.Alive, bo.Tiles, bo.PlayerPath });
		Assert.Equal(new object[] { "Player Spline 001", 0.25f }, new object[] { ann.PlayerPath.name, ann.PlayerPath.GetComponent<vSplinePos>().vPos });
		Assert.Equal(bo.gameObject, fresh.deal.FsmVariables.GetFsmGameObject("Current Player").Value);
		Assert.Equal(new object[] { fresh.Tile(1), null, fresh.Tile(3) }, GameScene.Proxy(bo.gameObject, "Tiles").arrayList.ToArray());
		Assert.Equal(new object[] { "03(05,12)" }, GameScene.Proxy(ann.gameObject, "Passed Nodes").arrayList.ToArray());
		// Start positions come from the stones' saved positions, one for each player in seat
		// order.
		Assert.Equal(new object[] { new Vector3(0, 0, -48), new Vector3(1, 0, -48) }, GameScene.Proxy(fresh.saves, "Start Positions").arrayList.ToArray());
		Assert.Equal(new object[] { 0.5f }, GameScene.Proxy(fresh.saves, "Split Points").arrayList.ToArray());
	}

	[Fact]
	public void LoadGameWithoutASaveFinishesAndACorruptSaveSendsTheError()
	{
		Board board = new Board();
		LoadGame load = board.Action<LoadGame>();
		PlayMakerFSM fsm = Run(load);
		// With no save file, the action finishes with no event and the state is no longer active.
		Assert.False(fsm.StateActive);
		// A two-byte file where the save is expected cannot be read, so ifError is raised.
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "defaultFile.txt"), new byte[] { 1, 2 });
		Run(fsm, load);
		Assert.Equal(new[] { "ERROR" }, fsm.Events);
		var logs = Logs();
		// With no error event set, a corrupt save is expected to write a log line that names
		// LoadGame.
		load.ifError = null;
		Run(fsm, load);
		Assert.Contains(logs, l => l.Contains("LoadGame"));
	}

	[Fact]
	public void ScaleTweenGrowsTheObjectThenSendsItsEvent()
	{
		// The frame time equals the tween's duration, so one frame takes the scale from start to
		// end.
		Time.deltaTime = 0.1f;
		GameObject tile = new GameObject("Tile");
		ScaleTween grow = new ScaleTween { targetObject = tile, ID = "Grow", setStart = true, start = Vector3.zero, end = new Vector3(2, 2, 2), duration = 0.1f, delay = 0f, autoStart = true, smooth = false, relative = false, turboFactor = 1f, autoDestruct = true, sendEvent = Ev("GROWN") };
		PlayMakerFSM fsm = Run(grow);
		// setStart puts the start scale on at once, before any frame passes.
		Assert.Equal(Vector3.zero, tile.transform.localScale);
		Host.Frame();
		Assert.Equal(new Vector3(2, 2, 2), tile.transform.localScale);
		Assert.Equal(new[] { "GROWN" }, fsm.Events);
	}

	[Fact]
	public void SettingActionsReachTheEngine()
	{
		Texture2D tex = new Texture2D(2, 2);
		PlayerData p = Player("Ann", Color.red);
		SetBoolOpposite opposite = new SetBoolOpposite { boolVariable = new FsmBool(), boolValue = true };
		GetQuality quality = new GetQuality { qualityIndex = new FsmInt() };
		SetTexture copy = new SetTexture { sourceTexture = new FsmTexture { Value = tex }, targetTexture = new FsmTexture() };
		GameObject tile = new GameObject("Tile");
		MeshRenderer mesh = tile.AddComponent<MeshRenderer>();
		// Runs each setter once, then checks the engine-level state or output variable each one
		// should change.
		Run(opposite, new SetFramerate { framerate = 30 }, new SetTimestep { timestep = 0.05f }, new SetMipMapBias { texture = new FsmTexture { Value = tex }, bias = -0.5f },
			new SetPlayerAI { playerObject = p.gameObject, AI = Tordevik.Tsuro.AIType.Medium }, new SetQuality { qualityIndex = 3, applyExpensive = false }, quality, copy, new ShadowControl { gameObject = tile, shadows = false });
		Assert.Equal(new object[] { false, 30, 0.05f, -0.5f, Tordevik.Tsuro.AIType.Medium, 3, tex, UnityEngine.Rendering.ShadowCastingMode.Off },
			new object[] { opposite.boolVariable.Value, Application.targetFrameRate, Time.fixedDeltaTime, tex.mipMapBias, p.AI, quality.qualityIndex.Value, copy.targetTexture.Value, mesh.shadowCastingMode });
	}

	[Fact]
	public void SendBugCapturesTheScreenAndMailsIt()
	{
		Run(new SendBug());
		// The screenshot is written into the per-test persistent folder.
		string shot = Application.persistentDataPath + "/TsuroBug.png";
		Assert.True(File.Exists(shot));
		// The mail link carries the escaped screenshot path as both the body and the attachment.
		Assert.Equal("mailto:bugreports@mail.example?subject=Bug&Body=" + Uri.EscapeDataString(shot) + "&Attachment=" + Uri.EscapeDataString(shot), Application.openedURLs.Single());
	}

	[Fact]
	public void SetTrailColourPicksTheMaterialForTheBlackStone()
	{
		Material light = new Material(), dark = new Material();
		GameObject stone = new GameObject("Stone - Black"), trail = Child(stone, "Trail"), other = new GameObject("Trail Mesh");
		TimedTrailRenderer ttr = trail.AddComponent<TimedTrailRenderer>();
		// The trail renderer's o object gets the same material as the trail.
		ttr.o = other;
		other.AddComponent<MeshRenderer>();
		// A black colour picks the dark material.
		Run(new SetTrailColour { theTrail = trail, theColour = Color.black, lightMaterial = new FsmMaterial { Value = light }, darkMaterial = new FsmMaterial { Value = dark } });
		Assert.Equal(new object[] { Color.black, dark, dark }, new object[] { ttr.trailColor, ttr.material, other.GetComponent<Renderer>().material });
		GameObject fx = new GameObject("FX");
		ParticleSystem ps = fx.AddComponent<ParticleSystem>();
		ParticleSystemRenderer psr = fx.AddComponent<ParticleSystemRenderer>();
		// A red colour sets the particle start colour and picks the light material.
		Run(new SetTrailFXColour { theTrailFX = fx, theColour = Color.red, lightMaterial = new FsmMaterial { Value = light }, darkMaterial = new FsmMaterial { Value = dark } });
		Assert.Equal(new object[] { Color.red, light }, new object[] { ps.main.startColor.color, psr.material });
	}
}
