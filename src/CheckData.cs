using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Checks the integrity of the game data against a known desync. bug.")]
	public class CheckData : ArrayListActions {

		[Tooltip("The data to check.")]
		public FsmString gameData;
		[Tooltip("The variable to store the Error Message in.")]
		public FsmString errorMessage;


		[ActionSection("Events")]
		public FsmEvent success;
		public FsmEvent fail;

		public override void Reset() {
			gameData = null;
			errorMessage = null;

			success = null;
			fail = null;
		}
		
		/// <summary>
		/// Fields are read by fixed position. Header character 0 is the turn, 1 is the win mode (a
		/// letter once the game is over) and 2 is the player count. Malformed data throws.
		/// </summary>
		public override void OnEnter() {
			int i = 0;

			// Split the data string
			string[] dataSplit = gameData.Value.Split(","[0]);

			// Get the player count.
			int playerCount = Int32.Parse(dataSplit[1].Substring(2, 1));

			// Get the win mode.
			int winMode = base64.decodeQuick(dataSplit[1].Substring(1, 1));
			bool gameOver = (winMode > 5);

			// Create an array of player alive.
			int[] tilesBegone = new int[playerCount];
			bool[] playerAlive = new bool[playerCount];
			int alive = 0;
			for (i = 0; i < playerCount; i++) {
				// A player counts as alive when the character at playerCount+i of field
				// playerCount+2 decodes below 9.
				playerAlive[i] = (base64.decodeQuick(dataSplit[playerCount+2].Substring(playerCount + i, 1)) < 9);
				if(playerAlive[i]){alive ++;}
			}
			i = 0;

			// Get the turn.
			int turn = base64.decodeQuick(dataSplit[1].Substring(0, 1));


			// Get the count of tiles played based on the ! symbols.
			int tilesPlaced = 0;
			// tilesPlaced is only logged. It sums the decoded characters after the first in each
			// early field that contains "!".
			for (i = 0; i < playerCount + 3; i ++) {
				if(dataSplit [i].Contains("!")) {
					for(int j = 1; j<dataSplit[i].Length; j++) {
						tilesPlaced += base64.decodeQuick(dataSplit [i].Substring (j, 1));
					}
				}
			}

			// Construct the tile array.
			int tilesOnBoard = 0;
			string[] tileData = new string[36];
			for (i = 0; i < 36; i++) {
				// Field 3+playerCount holds 36 three-character entries whose second character is
				// the place. A place above 8 counts as on the board.
				tileData[i] = dataSplit [3 + playerCount].Substring(i * 3 , 3);
				if(base64.decodeQuick(tileData[i].Substring(1, 1)) > 8) {tilesOnBoard ++;}
			}
			
			
			
			//Start crunching...
			bool check = true;
			bool zeroPlace = false;
			string place;
			// Once any tile shows place "0", a later nonzero place fails the check.
			if(turn > 0) {
				for (i = 0; i < 36; i++)
				{
					place = tileData[i].Substring(1, 1);
					
					if(place == "0") {
						zeroPlace = true;
					} else {
						if(zeroPlace) {
							//We shouldn't get here...
							check = false;
							errorMessage.Value = "Data out of sync. :(";
						}
					}
				}
			}
			
			if(check){
				
				//Check how many tiles each player should have in hand.
				int dragonLoc = 0;
				bool dragonLocTrue = false;
				
				// If the value is a player's hand, and it's not a two player game... where's the dragon?
				// A place above the player count is the board: the dragon tile has been played.
				if(base64.decodeQuick(tileData[35].Substring(1, 1)) > 0 && base64.decodeQuick(tileData[35].Substring(1, 1)) <= playerCount && playerCount > 2) {
					dragonLocTrue = true;
				}
				
				// If it is in play...
				if(dragonLocTrue) {
					// Get it's location from the data - this will always be correct until the dragon tile is played.
					dragonLoc = base64.decodeQuick(tileData[35].Substring(1, 1)) - 1;
				}
				
				for (i = 0; i < 36; i++) {
					int tilePlace = base64.decodeQuick(tileData[i].Substring(1, 1));
					
					if(tilePlace > 0 && tilePlace <= playerCount) {
						tilesBegone[tilePlace - 1] ++;
					}
				}
				
				// Without a dragon holder, each alive player must hold at least 3 tiles, but only
				// while enough tiles remain undealt.
				if(!dragonLocTrue && turn > 1 && tilesOnBoard < 35 - (3 * alive) && !gameOver) {
					for (i = 0; i < playerCount; i++) {
						if(playerAlive[i] && tilesBegone[i] < 3){
							check = false;
							errorMessage.Value = "Player does not have 3 tiles. :(";
						}
					}
				}
				
				if(dragonLocTrue){
					
					//Check how many tiles behind the dragon should be present in each player's hand.
					i = 0;
					int last = 0;
					int next = 0;
					// Walks the seats after the holder with wraparound, and hand sizes must not
					// drop between alive players. With 4 players and holder 1 the walk is 2, 3, 0,
					// 1.
					int checkLoc = (dragonLoc + 1);
					
					if(checkLoc < 0){checkLoc = checkLoc + playerCount;} //prevent a crash...
					
					for(i = 0; i < playerCount; i ++) {
						int targetLoc = checkLoc + i;
						
						if(targetLoc >= playerCount) {targetLoc -= playerCount;}
						
						next = tilesBegone[targetLoc];
						
						if(next < last && playerAlive[targetLoc]) {
							check = false;
							errorMessage.Value = "Dragon is out - tile distribution is wrong. :(";
						}
						last = next;
					}
				}
			}
			
			
			
			if(check) {
				Debug.LogWarning ("Data in sync.");
			} else {
				Debug.LogError ("WARNING! Data compromised!");

			}
			
			Debug.Log ("Players = "+playerCount);
			Debug.Log ("Turn = "+turn);
			Debug.Log ("Tiles Placed = "+tilesPlaced +"\nTiles On Board = "+tilesOnBoard);
			Debug.Log ("Tile Data:\n"+string.Join("\n", tileData));


			if(check) {
				Fsm.Event(success);
			} else {
				Fsm.Event(fail);
			}

			Finish();
		}
	}
}
