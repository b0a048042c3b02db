using System.Text;
using UnityEngine;

/// <summary>
/// The native turn-based match being played, and what ParseGameData reads out of it: its ID,
/// its game-data string, and each seat's player ID and name. Up to 8 seats; handleAutoMatch
/// fills the seats an automatch has not given a player yet.
/// </summary>
public class NativeTurnbasedData : MonoBehaviour {
	public UM_TBM_Match currentMatch;
	public string gameData;
	public string gameID;
	public int players;
	public string[] playerID = new string[8];
	public string[] playerName = new string[8];

	public void ParseGameData() {
		gameID = currentMatch.Id;
		gameData = currentMatch.Data == null ? string.Empty : Encoding.Default.GetString(currentMatch.Data);
		players = currentMatch.Participants.Count;
		playerID = new string[8];
		playerName = new string[8];
		for (int i = 0; i < players; i++) {
			playerID[i] = currentMatch.Participants[i].Playerid;
			playerName[i] = currentMatch.Participants[i].DisplayName;
		}
	}
}
