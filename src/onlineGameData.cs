using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The online game being played: whose turn it is, the round, its tiles, and the games with their
/// players.
/// </summary>
public class onlineGameData : MonoBehaviour {

	public struct game {
		public string gameID;
		public List<string> playerIDs;
	}

	public int nextPlayerIndex;
	public int gameTurn;
	public List<game> games = new List<game>();
	public List<requestBank.tile> gameTiles = new List<requestBank.tile>();
}
