/*
 * Serializes the current match into one comma-separated string and stores it in requestData. The
 * fields run in this order: the game ID; a header of encoded turn, win-mode character, player
 * count and next-player index; the "!" tile-count field; one start-point and one stone entry per
 * player; 36 tile records of index, place and angle; the most recent tiles with their placers; the
 * Splits list; and the Eliminators list. Every list is read through the inherited proxy, and each
 * SetUpArrayListProxyPointer call repoints it, so each loop reads whichever list was set up last.
 * Just Blown and Alive are gathered before the stone loop, and hand places are written before
 * board places overwrite them.
 */
using UnityEngine;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Builds the data string for an online game.")]
	public class BuildData : ArrayListActions
	{
		
		[ActionSection("Input")]
		
		[RequiredField]
		[Tooltip("The Online Multiplayer Manager")]
		public FsmOwnerDefault onlineManager;
		
		[RequiredField]
		[UIHint(UIHint.Description)]
		public FsmArray onlinePlayers;
		
		[RequiredField]
		[Tooltip("The Game Manager")]
		public FsmGameObject gameManager;
		
		[RequiredField]
		[Tooltip("The Game Board, for tile placement")]
		public FsmGameObject gameBoard;
		
		[RequiredField]
		[Tooltip("The game ID.")]
		public FsmString gameID;
		
		[RequiredField]
		[Tooltip("The sender's ID.")]
		public FsmString senderID;
		
		[RequiredField]
		[Tooltip("The turn just played")]
		public FsmInt gameTurn;
		
		[RequiredField]
		[Tooltip("Game Win Condition")]
		public FsmString winCondition;
		
		[RequiredField]
		[Tooltip("The Next Player's Index")]
		public FsmInt nextPlayer;


		[RequiredField]
		[Tooltip("Is the game over?")]
		public FsmBool gameOver;


		[ActionSection("Output")]

		[RequiredField]
		[Tooltip("Where to send the data string.")]
		public FsmString requestData;

		
		public override void Reset()
		{
			onlineManager = null;
			gameManager = null;
			onlinePlayers = null;
			gameBoard = null;
			gameID = null;
			senderID = null;
			gameTurn = null;
			winCondition = null;
			nextPlayer = null;
			gameOver = false;

			requestData = null;
		}
		
		public override void OnEnter()
		{
			bool update = true;
			int i = 0;
			int j = 0;

			StringBuilder tileString = new StringBuilder(string.Empty);

			// Each player's Tiles count is encoded and joined with no separator, in Players list
			// order, behind the "!" that marks the field.
			SetUpArrayListProxyPointer(gameManager.Value,"Players");
			for (i = 0 ; i < proxy.arrayList.Count ; i++) {
				PlayerData player = (proxy.arrayList[i] as GameObject).GetComponent<PlayerData>();
				tileString.Append(base64.encodeQuick(player.Tiles));
			}
			i = 0;

			// PokeData finds this field by its "!", and it is written once for all players
			// together.
			string sendTileString = "!" + tileString.ToString();


			//D A T A !
			string delimiter = ",";


			// The game ID stands alone before the first comma. The header after it has no
			// separators, so its parts are told apart only by position.
			StringBuilder data = new StringBuilder(gameID.Value);
			data.Append(delimiter);
			data.Append(base64.encodeQuick(gameTurn.Value));

			// The win mode is one character: 0, 1 or 2 while play goes on, and a, b or c once
			// gameOver is set. Any other winCondition appends nothing, which shifts the rest of
			// the header.
			switch(winCondition.Value) {
				case "Last":
					if(!gameOver.Value) {data.Append("0");} else {data.Append("a");}
					break;

				case "Longest":
					if(!gameOver.Value) {data.Append("1");} else {data.Append("b");}
					break;

				case "Most":
					if(!gameOver.Value) {data.Append("2");} else {data.Append("c");}
					break;
			}


			// The player count comes from the onlinePlayers array, not from the Game Manager's
			// Players list, and it sets how many start-point and stone entries follow.
			int players = onlinePlayers.Length;

			// The count and the next-player index are appended as decimal text with nothing
			// between them, so four players with next player 2 add "42".
			data.Append(players.ToString());

			// Add next player index.
			data.Append(nextPlayer.Value.ToString());
			data.Append(delimiter);


			//Add player IDs.
			if(!update) {
				for (i = 0 ; i < players ; i++) {
					
					string targetID = onlinePlayers.Values[i] as string;
					
					if(targetID != senderID.Value) {
						data.Append(targetID);
					} else {
						data.Append(sendTileString);
					}
					data.Append(delimiter);
				}
				i = 0;
			} else {
				data.Append(sendTileString);
				data.Append(delimiter);
			}


			// Add Start Points
			SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(onlineManager),"Start Points");

			// count keeps the Start Points size and is also the bound used by the Stones loop
			// below.
			int count = proxy.arrayList.Count;

			//Players
			for(i = 0; i < players; i++) {
				// Each player gets one entry. It is "0" when Start Points has no slot at that
				// index, "X" when the slot holds no GameObject, and otherwise the encoded number
				// read from the object's name.
				string startpoint = "0";

				if(i < count) {
					GameObject obj = proxy.arrayList[i] as GameObject;
					if(obj != null) {
						startpoint = obj.name;
						// Everything after the first nine characters of the name must parse as an
						// integer, or Convert.ToInt32 throws.
						startpoint = startpoint.Substring(9, startpoint.Length-9);

						startpoint = base64.encodeQuick(System.Convert.ToInt32(startpoint));
					} else {
						startpoint = "X";
					}
				}

				//Send it.
				data.Append(startpoint);
			}
			i = 0;



			// Add Just Blown Flags
			SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(onlineManager),"Just Blown");

			//Build the Just Blown array.
			GameObject[] justBlownArray = new GameObject[proxy.arrayList.Count];
			for(i = 0; i < proxy.arrayList.Count; i++) {
				justBlownArray[i] = proxy.arrayList[i] as GameObject;
			}
			i = 0;

			//Build the Alive array
			SetUpArrayListProxyPointer(gameManager.Value,"Players");

			// Alive flags are taken in Players list order, so stone entry i is matched with the
			// player at index i.
			bool[] aliveArray = new bool[proxy.arrayList.Count];
			for(i = 0; i < proxy.arrayList.Count; i++) {
				GameObject player = proxy.arrayList[i] as GameObject;
				aliveArray[i] = player.GetComponent<PlayerData>().Alive;
			}
			i = 0;


			// Add Stones - where players are how recently placing.
			SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(onlineManager),"Stones");

			//Players
			for(i = 0; i < players; i++) {
				// A stone entry defaults to "0" and becomes "X" for an empty slot. Otherwise the
				// colour after the first eight name characters picks a digit from 1 to 8.
				string stonePlace = "0";

				if(i < count) {
					GameObject obj = proxy.arrayList[i] as GameObject;
					if(obj != null) {
						string name = obj.name;	
					
						// Each colour gives its digit, then its lowercase letter when that player
						// is not alive, then its uppercase letter when the stone is in Just Blown.
						// The blown check runs last, so it wins. A Red stone gives "6", "f" for a
						// dead player and "F" if just blown. A name matching no colour leaves "0".
						switch(name.Substring(8, name.Length-8)){
							case "Black":
								stonePlace = "1";
								// Players past the end of the Players list skip both checks and
								// keep the plain digit.
								if(i < aliveArray.Length) {
									if(aliveArray[i] == false) {
										stonePlace = "a";
									}
									if(justBlownArray.Contains(obj)) {
										stonePlace = "A";
									}
								}
								break;

							case "Blue":
								stonePlace = "2";
								if(i < aliveArray.Length) {
									if(aliveArray[i] == false) {
										stonePlace = "b";
									}
									if(justBlownArray.Contains(obj)) {
										stonePlace = "B";
									}
								}
								break;

							case "Green":
								stonePlace = "3";
								if(i < aliveArray.Length) {
									if(aliveArray[i] == false) {
										stonePlace = "c";
									}
									if(justBlownArray.Contains(obj)) {
										stonePlace = "C";
									}
								}
								break;

							case "Grey":
								stonePlace = "4";
								if(i < aliveArray.Length) {
									if(aliveArray[i] == false) {
										stonePlace = "d";
									}
									if(justBlownArray.Contains(obj)) {
										stonePlace = "D";
									}
								}
								break;

							case "Orange":
								stonePlace = "5";
								if(i < aliveArray.Length) {
									if(aliveArray[i] == false) {
										stonePlace = "e";
									}
									if(justBlownArray.Contains(obj)) {
										stonePlace = "E";
									}
								}
								break;

							case "Red":
								stonePlace = "6";
								if(i < aliveArray.Length) {
									if(aliveArray[i] == false) {
										stonePlace = "f";
									}
									if(justBlownArray.Contains(obj)) {
										stonePlace = "F";
									}
								}
								break;

							case "White":
								stonePlace = "7";
								if(i < aliveArray.Length) {
									if(aliveArray[i] == false) {
										stonePlace = "g";
									}
									if(justBlownArray.Contains(obj)) {
										stonePlace = "G";
									}
								}
								break;

							case "Yellow":
								stonePlace = "8";
								if(i < aliveArray.Length) {
									if(aliveArray[i] == false) {
										stonePlace = "h";
									}
									if(justBlownArray.Contains(obj)) {
										stonePlace = "H";
									}
								}
								break;
						}

					} else {
						stonePlace = "X";
					}
				}

				//Send it.
				data.Append(stonePlace);
			}
			i = 0;

			// This comma closes the single field that holds start points and stones together.
			data.Append(delimiter);


			//Add tile data.
			SetUpArrayListProxyPointer(gameManager.Value,"Tiles");
			// The loop below reads exactly the first 36 entries, so a shorter Tiles list throws.
			GameObject[] tileArray = (GameObject[])proxy.arrayList.ToArray(typeof(GameObject));
			
			List<tile> tileData = new List<tile>();
			
			for(i = 0; i < 36; i++){
				GameObject tile = tileArray[i];
				string sendTile = tile.name;
				
				// A tile's index is the number after the first four name characters, encoded. The
				// tile named DragonTile is written as "z" instead.
				if(sendTile != "DragonTile") {
					sendTile = sendTile.Substring(4, sendTile.Length-4);
					sendTile = base64.encodeQuick(System.Convert.ToInt32(sendTile));
				}else{
					sendTile = "z";
				}
				tileData.Add(new tile(sendTile));
			}
			i = 0;
			SetUpArrayListProxyPointer(gameManager.Value,"Players");
			GameObject[] playerArray = (GameObject[])proxy.arrayList.ToArray(typeof(GameObject));
			
			for(i = 0; i < playerArray.Length; i++) {
				// Every tile found in a player's hand gets that player's 1-based position in
				// Players as its place, so the third player's tiles get "3". Hand tiles that are
				// not among the first 36 are ignored.
				SetUpArrayListProxyPointer(playerArray[i],"Tiles");
				
				for(j=0;j<proxy.arrayList.Count;j++){
					GameObject handTile = proxy.arrayList[j] as GameObject;
					
					int index = System.Array.FindIndex(tileArray, t => t == handTile);
					if (index >= 0) {
						tileData[index].tilePlace = System.Convert.ToString(i+1);
						
					}
				}
				j = 0;
			}
			i = 0;
			
			
			SetUpArrayListProxyPointer(gameManager.Value,"Placed Tiles");
			
			// Board cells are measured from the board's position plus the global Board Offset, in
			// steps of Grid Size.
			float boardX = gameBoard.Value.transform.position.x;
			float boardZ = gameBoard.Value.transform.position.z;
			
			
			float originX = FsmVariables.GlobalVariables.FindFsmVector3("Board Offset").Value.x;
			float originZ = FsmVariables.GlobalVariables.FindFsmVector3("Board Offset").Value.z;
			float dimension = FsmVariables.GlobalVariables.FindFsmFloat("Grid Size").Value;
			
			
			for(i = 0; i < proxy.arrayList.Count; i ++){
				GameObject placedTile = proxy.arrayList[i] as GameObject;
				Vector3 placedPosition = placedTile.transform.position;
				Vector3 placedOrientation = placedTile.transform.eulerAngles; 
				// Every placed tile must be among the first 36 Tiles entries. Otherwise FindIndex
				// returns -1 and the writes below throw.
				int placedIndex = System.Array.FindIndex(tileArray, t => t == placedTile);
				
				//Convert the orientation from Euler to num.
				float rotation = placedOrientation.y;
				// Convert.ToInt32 rounds to the nearest integer, so 270° gives 3 and 89.6° gives
				// 1; 359.9° rounds to 4, which wraps to 0.
				if(rotation < 0) {
					rotation = rotation + 360;
				}
				int orientation = System.Convert.ToInt32(rotation / 90) % 4;
				string sendRotation = System.Convert.ToString(orientation);
				
				
				// X is negated, so column numbers grow toward negative world X. Both coordinates
				// round to the nearest cell.
				int placedHorizontal = System.Convert.ToInt32( ((placedPosition.x - (boardX + originX)) * -1) / dimension);
				int placedVertical = System.Convert.ToInt32((placedPosition.z - (boardZ + originZ)) / dimension);
				
				// The place packs the cell as column plus six times row plus 9. Column 2, row 3
				// gives 2 + 18 + 9 = 29, and cell (0,0) gives 9, so board places sit above the
				// hand places written earlier when there are at most eight players.
				int placedPlace = (placedHorizontal + (6 * placedVertical)) + 9;
				
				//Convert to string.
				string sendPlace = base64.encodeQuick(placedPlace);
				
				// A board placement overwrites any hand place set above, and an angle is written
				// only for placed tiles.
				tileData[placedIndex].tilePlace = sendPlace;
				tileData[placedIndex].tileAngle = sendRotation;
				
			}
			i = 0;
			
			// The 36 records are appended in Tiles order with no separators, each as index, then
			// place, then angle.
			for(i = 0; i < 36; i++){
				data.Append(tileData[i].tileIndex);
				data.Append(tileData[i].tilePlace);
				data.Append(tileData[i].tileAngle);
			}
			i = 0;
			data.Append(delimiter);
			
			
			//Add Last Tiles.
			
			//Take the last tiles played until you have 4.

			//Ok, first convert the number of players to an int.
			int lasts = 4; 
			
			// Up to four recent tiles are sent: one fewer than the player count when there are
			// under five players, and never more than Last Tiles holds. For example, 3 players
			// give 2, 6 players give 4, and 6 players with one recorded tile give 1. With no
			// players, lasts is -1 and the array allocation throws.
			if(players < 5) {
				lasts = players - 1;
			}
			
			
			//Then locate the Last Tiles object.
			SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(onlineManager),"Last Tiles");
			
			if(lasts > proxy.arrayList.Count) {
				lasts = proxy.arrayList.Count;
			}
			string[] tilesArray = new string[lasts];
			string[] placersArray = new string[lasts];
			
			//If the Last Tiles ArrayList has greater than zero entries...
			if(proxy.arrayList.Count > 0){
				for(i = 0; i<lasts; i ++) {
					
					// The loop walks back from the newest entry and fills the array from its end,
					// so the output lists these tiles oldest first. Each name after its first four
					// characters must parse as an integer.
					GameObject lastTile = proxy.arrayList[proxy.arrayList.Count-i-1] as GameObject;
					string sendLastTile = lastTile.name;
					sendLastTile = sendLastTile.Substring(4, sendLastTile.Length-4);

					sendLastTile = base64.encodeQuick(System.Convert.ToInt32(sendLastTile));

					tilesArray[tilesArray.Length-i-1] = sendLastTile;
				}
				i = 0;
				
				
				//Then for up to four last tiles...
				SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(onlineManager),"Last Placers");
				// Last Placers is read with the same count, so it needs at least lasts entries.
				// Each entry contributes only the character at position 7 of its string.
				for(i = 0; i<lasts; i ++) {
					
					string name = proxy.arrayList[proxy.arrayList.Count-i-1] as string;
					
					//Isolate the number.
					//Strip off the front;
					name = name.Substring(7, 1);
					
					placersArray[tilesArray.Length-i-1] = name;
				}
				i = 0;
				
				//Add them to the data string.
				for(i = 0; i < lasts; i++) {
					// Each tile is followed by its placer character, which pairs the two lists by
					// position.
					data.Append(tilesArray[i]);
					data.Append(placersArray[i]);
				}
				i = 0;
				
			}

			SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(onlineManager),"Splits");
			// Splits and then Eliminators are appended back to back, each list after its own comma
			// and with no separators inside it.
			data.Append(delimiter);
			
			for (i = 0; i<proxy.arrayList.Count;i++){
				data.Append(proxy.arrayList[i]);
			}
			i = 0;
			
			SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(onlineManager),"Eliminators");
			data.Append(delimiter);
			
			for (i = 0; i<proxy.arrayList.Count;i++){
				data.Append(proxy.arrayList[i].ToString());
			}
			i = 0;
	
			requestData.Value = data.ToString();

			Finish();
		}
	}
}
