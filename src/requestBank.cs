using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The games this player takes part in: requests, the local games kept on the device, and the
/// games in progress that wait on another player (GIPs).
/// </summary>
public class requestBank : MonoBehaviour {

	/// <summary>
	/// One game as received, with its data string decoded into the fields after it.
	/// </summary>
	public struct request {
		public string requestID;
		public string creationTime;
		public string senderID;
		public string senderName;
		public string message;
		public string data;

		public string gameID;
		public string gameWin;
		public int gameTurn;
		public int gamePlayers;
		public int nextPlayer;
		public bool ended;
		public bool elimnated;
		public bool justBlown;
		public float moveIndex;
		public List<string> gamePlayerIDs;
		public List<string> gameStartPoints;
		public List<string> gameStones;
		public List<int> gameTilesPlayed;
		public List<tile> gameTiles;
		public List<string> gameLastTiles;
		public List<string> gameLastPlacers;
		public List<string> splits;

		public request(string requestID, string creationTime, string senderID, string senderName, string message, string data) : this() {
			this.requestID = requestID;
			this.creationTime = creationTime;
			this.senderID = senderID;
			this.senderName = senderName;
			this.message = message;
			this.data = data;
			gamePlayerIDs = new List<string>();
			gameStartPoints = new List<string>();
			gameStones = new List<string>();
			gameTilesPlayed = new List<int>();
			gameTiles = new List<tile>();
			gameLastTiles = new List<string>();
			gameLastPlacers = new List<string>();
			splits = new List<string>();
		}
	}

	/// <summary>
	/// Where a tile lies: tileOwner is 0 for the deck, 1 to 8 for that player's hand, 9 and up
	/// for a board cell.
	/// </summary>
	public struct tile {
		public string tileName;
		public Vector3 tilePosition;
		public Vector3 tileEuler;
		public int tileOwner;

		public tile(string tileName, Vector3 tilePosition, Vector3 tileEuler, int tileOwner) {
			this.tileName = tileName;
			this.tilePosition = tilePosition;
			this.tileEuler = tileEuler;
			this.tileOwner = tileOwner;
		}
	}

	public List<request> requests = new List<request>();
	public List<request> localRequests = new List<request>();
	public List<request> GIPs = new List<request>();
}
