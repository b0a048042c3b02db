using System.Text;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

// A board scene as the game builds it: tiles, stones, start glows, the game manager with its
// players, and the online manager with the request bank, plus one recorded two-player game.
public class GameScene
{
	public readonly GameObject tiles = new GameObject("Tiles"), stones = new GameObject("Stones"), starts = new GameObject("Start Points");
	public readonly GameObject gameManager = new GameObject("Game Manager");
	public readonly GameObject[] players = new GameObject[2];
	public readonly PlayMakerFSM online;
	public readonly requestBank bank;
	public static readonly Vector3 boardEnd = new Vector3(30, 0, -58);

	public GameScene()
	{
		for (int i = 0; i < 36; i++) Tile(i < 35 ? "Tile" + i.ToString("00") : "DragonTile");
		foreach (string c in new[] { "Black", "Blue", "Green", "Grey", "Orange", "Red", "White", "Yellow" })
			new GameObject("Stone - " + c).transform.SetParent(stones.transform);
		for (int i = 1; i <= 48; i++) new GameObject("StartGlow" + i.ToString("00")).transform.SetParent(starts.transform);
		FsmVariables.GlobalVariables.Define<FsmGameObject>("Game Manager").Value = gameManager;
		FsmVariables.GlobalVariables.Define<FsmVector3>("Board Offset").Value = new Vector3(1, 0, -2);
		FsmVariables.GlobalVariables.Define<FsmFloat>("Grid Size").Value = 2;
		foreach (string list in new[] { "Tiles", "Players", "Placed Tiles" }) Proxy(gameManager, list);
		for (int i = 0; i < 2; i++)
		{
			players[i] = new GameObject("Player " + (i + 1));
			PlayerData data = players[i].AddComponent<PlayerData>();
			data.Alive = true;
			data.PlayerID = i == 0 ? "1001" : "2002";
			Proxy(players[i], "Tiles");
			Proxy(gameManager, "Players").arrayList.Add(players[i]);
		}
		online = new GameObject("Online Multiplayer Manager").AddComponent<PlayMakerFSM>();
		bank = online.gameObject.AddComponent<requestBank>();
		foreach (string list in new[] { "Selected IDs", "Start Points", "Stones", "Tiles Placed", "Last Tiles", "Last Placers", "Splits", "WM Start Points", "WM Stones", "Just Blown", "Eliminators" })
			Proxy(online.gameObject, list);
	}

	void Tile(string name)
	{
		GameObject t = new GameObject(name);
		t.AddComponent<MeshRenderer>();
		t.transform.SetParent(tiles.transform);
	}

	public static PlayMakerArrayListProxy Proxy(GameObject go, string name)
	{
		foreach (PlayMakerArrayListProxy p in go.GetComponents<PlayMakerArrayListProxy>())
			if (p.referenceName == name) return p;
		PlayMakerArrayListProxy added = go.AddComponent<PlayMakerArrayListProxy>();
		added.referenceName = name;
		return added;
	}

	public const string GameID = "000123456789";

	/// <summary>
	/// Turn 3 of a two-player "Last" game, player 1 to move. Tile05, Tile07 and Tile02 are on the
	/// board, Tile10-12 in the first hand, Tile13-15 in the second, the rest in the deck.
	/// </summary>
	public static string Tiles(bool secondHandFull = true)
	{
		StringBuilder t = new StringBuilder("591" + "7a0" + "2f3" + "a10b10c10" + (secondHandFull ? "d20" : "") + "e20f20");
		for (int i = 0; i < 35; i++)
			if (i != 5 && i != 7 && i != 2 && (i < 10 || i > 15)) t.Append(base64.encodeQuick(i) + "00");
		return t.Append((secondHandFull ? "" : "d00") + "z00").ToString();
	}

	public static string Record(string header = "3021", string stones = "HI23")
	{
		return GameID + "," + header + "," + base64.encodeFull("1001") + ",!21," + stones + "," + Tiles() + ",20,01a";
	}

	// The record as the debug action injects it, with the second player as its sender.
	public injectFakeAppRequest Inject(string data, string myID = "1001")
	{
		injectFakeAppRequest inject = new injectFakeAppRequest();
		inject.Reset();
		inject.boardEnd = boardEnd;
		inject.myID = myID;
		inject.fakeFromID = "2002";
		inject.fakeFromName = "Bea";
		inject.fakeGameData = data;
		inject.requestCount = new FsmInt();
		inject.GIPCount = new FsmInt();
		inject.success = new FsmEvent("STORED");
		online.EnterState(inject);
		return inject;
	}

	// getGameData run on the recorded game, filling the bank's and the game manager's lists.
	public getGameData GetGameData(bool gip = false)
	{
		getGameData get = new getGameData { gameID = GameID, GIP = gip, startParent = starts, requestID = new FsmString(), senderID = new FsmString(), senderName = new FsmString(), senderPic = new FsmString(), gameWin = new FsmString(), gamePlayers = new FsmInt(), gameTurn = new FsmInt(), currentPlayerIndex = new FsmInt() };
		HostTest.Run(online, get);
		return get;
	}

	// The recorded game laid out on the board as the game does it, then written back by BuildData.
	public string LayOutAndBuild()
	{
		Inject(Record());
		requestBank.request game = bank.requests[0];
		GetGameData();
		HostTest.Run(online, new initTiles { gameID = GameID, GIP = false });
		for (int i = 0; i < 2; i++)
		{
			HostTest.Run(online, new initHand { gameID = GameID, GIP = false, playerObject = players[i], playerIndex = i, hideMesh = false });
			players[i].GetComponent<PlayerData>().Tiles = game.gameTilesPlayed[i];
		}
		foreach (string t in new[] { "Tile05", "Tile07", "Tile02" }) Proxy(gameManager, "Placed Tiles").arrayList.Add(tiles.transform.Find(t).gameObject);
		GameObject board = new GameObject("Board");
		board.transform.position = boardEnd;
		BuildData build = new BuildData { onlinePlayers = new FsmArray { Values = new object[] { "1001", "2002" } }, gameManager = gameManager, gameBoard = board, gameID = GameID, senderID = "2002", gameTurn = 3, winCondition = "Last", nextPlayer = 1, gameOver = false, requestData = new FsmString() };
		HostTest.Run(online, build);
		return build.requestData.Value;
	}
}
