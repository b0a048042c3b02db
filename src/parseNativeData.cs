/*
 * Turns the current native turn-based match into game state. buildGameData decodes the match data
 * string into a requestBank.request, which replaces whatever the bank held and feeds the FSM
 * outputs. The request then fills array lists on the manager object and the Game Manager's "Tiles"
 * list. Each list is reached by repointing the inherited proxy with SetUpArrayListProxyPointer, so
 * each clear-and-fill must come right after its own pointer call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;
using HutongGames.Utility;
using System;
using System.Collections.Generic; //required to use KeyValuePairs

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Parses the data from a Native TBM Match.")]
	public class parseNativeData : ArrayListActions
	{
		/// <summary>
		/// The requestBank component is read from this same object, so the object must carry
		/// requestBank alongside NativeTurnbasedData.
		/// </summary>
		[ActionSection("Game Info")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the turn based data holder.")]
		[RequiredField]
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;

		[Tooltip("The object holding the Start Glows")]
		public FsmGameObject startParent;

		/// <summary>
		/// Only x and z are used. buildGameData adds the global Board Offset to them and steps from
		/// there in Grid Size units to place board tiles.
		/// </summary>
		[Tooltip("The Final Game Board Position, for tile placement")]
		public FsmVector3 boardEnd;


		[ActionSection("Output")]
		[Tooltip("The Win Condition?")]
		public FsmString gameWin;

		[Tooltip("The number of players")]
		public FsmInt gamePlayers;

		[Tooltip("The current turn")]
		public FsmInt gameTurn;

		[Tooltip("The index of the player whose turn it is")]
		public FsmInt currentPlayerIndex;

		[Tooltip("A bit backwards...")]
		public FsmBool notMyTurn;


		
		public override void Reset()
		{
			manager = null;
			startParent = null;
			boardEnd = null;
			gameWin = null;
			gamePlayers = null;
			gameTurn = null;
			currentPlayerIndex = null;
			notMyTurn = false;

		}

		public override void OnEnter()
		{
			int i = 0;

			GameObject go = Fsm.GetOwnerDefaultTarget(manager);
			// The bank is cleared before the new request is added, so afterwards it holds only
			// this match's request.
			requestBank rBank = go.GetComponent<requestBank>();
			
			//********************************
			// Set up Data
			
			
			//Empty the Bank
			rBank.requests.Clear();
			
			NativeTurnbasedData ntbd = go.GetComponent<NativeTurnbasedData>();

			UM_TBM_Match m = ntbd.currentMatch;



			notMyTurn.Value = !m.IsLocalPlayerTurn;


			// Only the data string comes from the match; the request ID is the fixed NATIVE and
			// the other metadata fields are VOID.
			string requestID = "NATIVE";
			string creationTime = "VOID";
			string senderID = "VOID";
			string senderName = "VOID";
			string message = "VOID";

			string onlineMatchData = ntbd.gameData;


			
			requestBank.request newdata = new requestBank.request(requestID, creationTime, senderID, senderName, message, onlineMatchData);
			
			
			
			
			
			// Decode the match data
			newdata = buildGameData(newdata, m);
			
			
			
			
			//Fill the request bank with the new data
			rBank.requests.Add(newdata);

			//set the game data
			gameWin.Value = newdata.gameWin;
			gamePlayers.Value = newdata.gamePlayers;
			gameTurn.Value = newdata.gameTurn;


			currentPlayerIndex.Value = newdata.nextPlayer;


			// One ID per seat goes into "Selected IDs" in seat order, automatch placeholders
			// included.
			SetUpArrayListProxyPointer(go, "Selected IDs");
			proxy.arrayList.Clear();

			Debug.Log("Participant Count = " + newdata.gamePlayerIDs.Count);

			for(; i < newdata.gamePlayerIDs.Count; i++)
			{
				proxy.arrayList.Add(newdata.gamePlayerIDs[i]);
			}


			i = 0;

			//*********************************
			// Build Start Glows

			
			Transform glowParent = startParent.Value.transform;

			SetUpArrayListProxyPointer(go, "Start Points");
			proxy.arrayList.Clear();
			
			for(; i < newdata.gameStartPoints.Count; i++)
			{
				// A declined start point keeps a null slot. A null or empty entry (a seat past the
				// participant count, or a 0 code) adds nothing. Any other name is looked up as a
				// child of startParent.
				if(newdata.gameStartPoints[i] == "declined")
				{
					proxy.arrayList.Add(null);
				}
				else if(!string.IsNullOrEmpty(newdata.gameStartPoints[i]))
				{
					GameObject startGlow = glowParent.Find(newdata.gameStartPoints[i]).gameObject;

					if(startGlow != glowParent.gameObject)
					{
						proxy.arrayList.Add(startGlow);
					}
				}
			}


			i = 0;



			//*********************************
			// Build STONES
			
			
			Transform stoneParent = GameObject.Find("Stones").transform;
			
			// Stones follow the same rule as start glows and are looked up by names such as "Stone
			// - Red" under a scene object named "Stones".
			SetUpArrayListProxyPointer(go, "Stones");
			proxy.arrayList.Clear();
			
			for(; i < newdata.gameStones.Count; i++)
			{
				if(newdata.gameStones[i] == "declined")
				{
					proxy.arrayList.Add(null);
				}
				else if(!string.IsNullOrEmpty(newdata.gameStones[i]))
				{
					GameObject stone = stoneParent.Find(newdata.gameStones[i]).gameObject;

					if(stone != stoneParent.gameObject)
					{
						proxy.arrayList.Add(stone);
					}
				}
			}
			
			
			i = 0;



			//*********************************
			// Build PLACED TILE
			
			
			SetUpArrayListProxyPointer(go, "Tiles Placed");
			//Empty the Tiles
			proxy.arrayList.Clear();
			
			for(; i < newdata.gameTilesPlayed.Count; i++)
			{
				proxy.arrayList.Add(newdata.gameTilesPlayed[i]);
			}
			
			
			i = 0;

			//*********************************
			// Build CURRENT TILE
			
			
			Transform tileParent = GameObject.Find("Tiles").transform;
			
			// This list lives on the global Game Manager rather than the manager, and it receives
			// one object per decoded tile, 36 in all, in field 4 order.
			SetUpArrayListProxyPointer(FsmVariables.GlobalVariables.FindFsmGameObject("Game Manager").Value, "Tiles");
			//Empty the Tiles
			proxy.arrayList.Clear();
			
			for(; i < newdata.gameTiles.Count; i++)
			{
				// Each name, such as Tile07 or DragonTile, has to be a direct child of the "Tiles"
				// object.
				GameObject tilePointer = tileParent.transform.Find(newdata.gameTiles[i].tileName).gameObject;
				
				proxy.arrayList.Add(tilePointer);
			}
			
			
			i = 0;
			


			//*********************************
			// Build LAST TILE
			
			
			SetUpArrayListProxyPointer(go, "Last Tiles");
			//Empty the Tiles
			proxy.arrayList.Clear();
			
			// Last Tiles holds scene objects looked up by name, while Last Placers below holds
			// plain strings such as "Player 2".
			for(; i < newdata.gameLastTiles.Count; i++)
			{
				proxy.arrayList.Add(tileParent.transform.Find(newdata.gameLastTiles[i]).gameObject);
			}
			
			
			i = 0;
			
			

			
			//*********************************
			// Build LAST TILE PLACER
			
			
			SetUpArrayListProxyPointer(go, "Last Placers");
			proxy.arrayList.Clear();
			
			for(; i < newdata.gameLastPlacers.Count; i++)
			{
				proxy.arrayList.Add(newdata.gameLastPlacers[i]);
			}
			
			
			i = 0;



			//*********************************
			// Build SPLIT COUNTER
			
			
			SetUpArrayListProxyPointer(go, "Splits");
			proxy.arrayList.Clear();
			
			for(; i < newdata.splits.Count; i++)
			{
				proxy.arrayList.Add(newdata.splits[i]);
			}
			
			
			i = 0;



			
			Finish();
		}
		
		
		
		//**************
		// Build Game
		//**************
		
		requestBank.request buildGameData(requestBank.request request, UM_TBM_Match match)
		{
			// Decodes the comma-separated match data into the given request and returns it. Field
			// 0 is the game ID and field 1 packs the turn, win mode, player count and next player.
			// Field 2 holds the played tiles, field 3 the per-seat start points and stones, and
			// field 4 the 36 tiles. The optional fields 5 and 6 hold the last turn and the splits.
			// Every section reuses i, so i is reset to 0 after each one.
			int i = 0;

			float bx = boardEnd.Value.x;
			float bz = boardEnd.Value.z;
			
			float ox = FsmVariables.GlobalVariables.FindFsmVector3("Board Offset").Value.x;
			float oz = FsmVariables.GlobalVariables.FindFsmVector3("Board Offset").Value.z;
			
			
			float gridX = FsmVariables.GlobalVariables.FindFsmFloat("Grid Size").Value;
			
			int tilesOnBoard = 0;
			
			
			// Fields 0 to 4 are indexed directly and must be present. Fields 5 and 6 are read only
			// when the split yields them.
			string[] dataArray = request.data.Split(',');
			
			request.gameID = dataArray[0];
			// Only the first character of field 1 is the turn, and it is passed through
			// decodeQuick.
			request.gameTurn = dataArray[1].Substring(0, 1).decodeQuick();

			// Win mode: 0, 1 and 2 give Last, Longest and Most, and a, b and c give the same modes
			// with ended set. Any other character leaves gameWin unset.
			switch(dataArray[1].Substring(1, 1))
			{
			case "0":
				request.gameWin = "Last";
				break;
			case "1":
				request.gameWin = "Longest";
				break;
			case "2":
				request.gameWin = "Most";
				break;
			case "a":
				request.gameWin = "Last";
				request.ended = true;
				break;
			case "b":
				request.gameWin = "Longest";
				request.ended = true;
				break;
			case "c":
				request.gameWin = "Most";
				request.ended = true;
				break;
			}

			// The player count and the next player are single decimal digits at positions 2 and 3.
			// For example, a field 1 ending in "142" means Longest, 4 players, with player 2 next.
			int pCount = Convert.ToInt32(dataArray[1].Substring(2, 1));
			request.gamePlayers = pCount;
			Debug.Log("Player Count = " + pCount);

			int nextP = Convert.ToInt32(dataArray[1].Substring(3, 1));
			request.nextPlayer = nextP;


			Debug.Log("Parsing Player Data\nPlayers = " + pCount + "\nParticipants = " + match.Participants.Count + "\n");

			
			//get Player IDs
			for(; i < pCount; i++)
			{
				// Seats past the match's participants become "automatch". A participant whose
				// Playerid is null, empty or "-1" gets "auto," followed by the match ID and its
				// participant ID.
				if(i < match.Participants.Count)
				{
					Debug.Log("Participant " + i + " Playerid = " + match.Participants[i].Playerid);

					if(match.Participants[i].Playerid == "-1" || match.Participants[i].Playerid == string.Empty || match.Participants[i].Playerid == null)
					{
						Debug.Log("Adding Payer ID: auto," + match.Id + "," + match.Participants[i].Id);
						
						request.gamePlayerIDs.Add("auto," + match.Id + "," + match.Participants[i].Id);
					}
					else
					{
						Debug.Log("Adding Payer ID: " + match.Participants[i].Playerid);
						
						request.gamePlayerIDs.Add(match.Participants[i].Playerid);
					}

				}
				else
				{
					Debug.Log("Adding Payer ID: automatch");

					request.gamePlayerIDs.Add("automatch");
				}
			}

			i = 0;


			// l starts at 1, so the first character of field 2 is skipped and each later character
			// is decoded into one played-tile number.
			int l = 1;
			for(; l < dataArray[2].Length; l++)
			{
				request.gameTilesPlayed.Add(dataArray[2].Substring(l, 1).decodeQuick());
			}
			
			
			l = 0;
			
			
			// pos records the local participant's seat. If no participant matches, pos keeps 69,
			// which no seat index below the single-digit player count can equal, so no stone code
			// then sets elimination.
			int pos = 69;


			for(; i < pCount; i++)
			{
				if(i < match.Participants.Count)
				{
					if(match.Participants[i].Playerid == match.LocalParticipant.Playerid)
					{
						pos = i;
					}


					// Field 3 holds pCount start characters followed by pCount stone characters,
					// so seat i reads characters i and i + pCount. X means declined, a decoded
					// value above 0 gives a name such as StartGlow07, and 0 gives null.
					if(dataArray[3].Substring(i, 1) != "X")
					{
						int startIndex = dataArray[3].Substring(i, 1).decodeQuick();
					
						if(startIndex > 0)
						{
							request.gameStartPoints.Add("StartGlow" + startIndex.ToString("00"));
						}
						else
						{
							request.gameStartPoints.Add(null);
						}
					}
					else
					{
						request.gameStartPoints.Add("declined");
					}



					//Stones

					if(dataArray[3].Substring(i + pCount, 1) != "X")
					{
						// Stone codes: 0 is none and 1 to 8 are colours. a to h are the same
						// colours with elimination set when the seat is the local one, and A to H
						// also set justBlown. Any other character adds no entry.
						string stoneCode = dataArray[3].Substring(i + pCount, 1);

						switch(stoneCode)
						{
						case "0":
							request.gameStones.Add(null);
							break;
						case "1":
							request.gameStones.Add("Stone - Black");
							break;
						case "2":
							request.gameStones.Add("Stone - Blue");
							break;
						case "3":
							request.gameStones.Add("Stone - Green");
							break;
						case "4":
							request.gameStones.Add("Stone - Grey");
							break;
						case "5":
							request.gameStones.Add("Stone - Orange");
							break;
						case "6":
							request.gameStones.Add("Stone - Red");
							break;
						case "7":
							request.gameStones.Add("Stone - White");
							break;
						case "8":
							request.gameStones.Add("Stone - Yellow");
							break;
						case "a":
							request.gameStones.Add("Stone - Black");
							if(pos == i)request.elimnated = true;
							break;
						case "b":
							request.gameStones.Add("Stone - Blue");
							if(pos == i)request.elimnated = true;
							break;
						case "c":
							request.gameStones.Add("Stone - Green");
							if(pos == i)request.elimnated = true;
							break;
						case "d":
							request.gameStones.Add("Stone - Grey");
							if(pos == i)request.elimnated = true;
							break;
						case "e":
							request.gameStones.Add("Stone - Orange");
							if(pos == i)request.elimnated = true;
							break;
						case "f":
							request.gameStones.Add("Stone - Red");
							if(pos == i)request.elimnated = true;
							break;
						case "g":
							request.gameStones.Add("Stone - White");
							if(pos == i)request.elimnated = true;
							break;
						case "h":
							request.gameStones.Add("Stone - Yellow");
							if(pos == i)request.elimnated = true;
							break;
						case "A":
							request.gameStones.Add("Stone - Black");
							if(pos == i)
							{
								request.elimnated = true;
								request.justBlown = true;
							}
							break;
						case "B":
							request.gameStones.Add("Stone - Blue");
							if(pos == i)
							{
								request.elimnated = true;
								request.justBlown = true;
							}
							break;
						case "C":
							request.gameStones.Add("Stone - Green");
							if(pos == i)
							{
								request.elimnated = true;
								request.justBlown = true;
							}
							break;
						case "D":
							request.gameStones.Add("Stone - Grey");
							if(pos == i)
							{
								request.elimnated = true;
								request.justBlown = true;
							}
							break;
						case "E":
							request.gameStones.Add("Stone - Orange");
							if(pos == i)
							{
								request.elimnated = true;
								request.justBlown = true;
							}
							break;
						case "F":
							request.gameStones.Add("Stone - Red");
							if(pos == i)
							{
								request.elimnated = true;
								request.justBlown = true;
							}
							break;
						case "G":
							request.gameStones.Add("Stone - White");
							if(pos == i)
							{
								request.elimnated = true;
								request.justBlown = true;
							}
							break;
						case "H":
							request.gameStones.Add("Stone - Yellow");
							if(pos == i)
							{
								request.elimnated = true;
								request.justBlown = true;
							}
							break;
						}

					}
					else
					{
						request.gameStones.Add("declined");
					}
				}
				else
				{
					// A seat with no participant adds null to both lists, so gameStartPoints keeps
					// one entry per seat.
					request.gameStartPoints.Add(null);
					request.gameStones.Add(null);
				}

			}

			i = 0;
			
			
			
			// Field 4 holds 36 three-character groups of tile number, place and rotation. The last
			// group is always DragonTile, and its number character is ignored.
			for(; i < 36; i++)
			{
				int tileHolder = i*3;
				string tileName = null;
				
				if(i != 35)
				{
					tileName = "Tile" + dataArray[4].Substring(tileHolder, 1).decodeQuick().ToString("00");
				}
				else
				{
					tileName = "DragonTile";
				}


				// Place 0 means the deck, places 1 to 8 leave the tile at the zero position and
				// rotation, and places above 8 are board cells.
				int tilePlace = dataArray[4].Substring(tileHolder + 1, 1).decodeQuick();
				
				//Default Position in Holding
				Vector3 tilePosition = Vector3.zero;
				Vector3 tileOrientation = Vector3.zero;
				
				
				Vector3 leftDeckPos = new Vector3(16.56f, 2.95f, -40f);
				Vector3 rightDeckPos = new Vector3(10.16f, 2.95f, -40f);
				
				float heightIncrease = 0.15f;
				
				
				float deckX = 0;
				float deckY = 0;
				float deckZ = 0;
				
				// Deck tiles form two piles of 18 that drop 0.15 per tile. For example, tile index
				// 20 sits on the right pile at y = 2.95 - 2 * 0.15 = 2.65.
				if(tilePlace == 0)
				{
					if(i < 18)
					{
						deckX = leftDeckPos.x;
						deckY = leftDeckPos.y - (i * heightIncrease);
						deckZ = leftDeckPos.z;
					}
					else
					{
						deckX = rightDeckPos.x;
						deckY = rightDeckPos.y - ((i-18) * heightIncrease);
						deckZ = rightDeckPos.z;
					}
					
					tilePosition = new Vector3(deckX, deckY, deckZ);
					tileOrientation = new Vector3(0, -180, -180);
				}
				
				
				
				//if tile is on board
				if(tilePlace > 8)
				{
					// The board cell is place minus 9, six cells per row. Place 17 gives cell 8,
					// which is column 2 and row 1, so x = bx + ox - 2 * gridX and z = bz + oz +
					// gridX.
					int cell = tilePlace - 9;
					
					int passx = cell%6;
					int passz = cell/6;
					
					float calcx = bx + ox - (passx * gridX);
					float calcy = 0f;
					float calcz = bz + oz + (passz * gridX);
					
					tilePosition = new Vector3(calcx, calcy, calcz);
					// The rotation character is parsed as a decimal count of quarter turns about
					// y, so "3" gives 270 degrees.
					tileOrientation = new Vector3(0, Convert.ToSingle(dataArray[4].Substring(tileHolder + 2, 1)) * 90, 0);

					
					tilesOnBoard++;
				}


				request.gameTiles.Add(new requestBank.tile(tileName, tilePosition, tileOrientation, tilePlace));
				
			}
			
			i = 0;
			
			
			
			
			//*********************************
			// last item added?  LAST TURN
			
			if(dataArray.Length > 5 && dataArray[5].Length > 0)
			{
				// Field 5 holds pairs of a tile character and a player character. At most 4 pairs
				// are read, or pCount - 1 with fewer than 5 players, and never more than the field
				// holds. With 3 players and a field length of 6, 2 pairs are read.
				int limit = 4;
				
				if(pCount < 5)
				{
					limit = pCount-1;
				}
				
				if(dataArray[5].Length < limit*2)
				{
					limit = dataArray[5].Length/2;
				}
				
				for(; i < limit; i++)
				{
					
					string lastTile = null;
					
					if(i != 35)
					{
						lastTile = "Tile" + dataArray[5].Substring(i*2, 1).decodeQuick().ToString("00");
					}
					else
					{
						lastTile = "DragonTile";
					}
					
					request.gameLastTiles.Add(lastTile);
					
					
					string turnTileOwner = null;
					
					turnTileOwner = "Player " + dataArray[5].Substring(i*2+1, 1);
					
					
					request.gameLastPlacers.Add(turnTileOwner);
					
				}
			}
			
			i = 0;



			//*********************************
			// SPLITS
			
			if(dataArray.Length > 6)
			{
				// Splits are consecutive three-character chunks, and one or two leftover
				// characters are dropped, so a length of 7 gives two splits.
				for(;(i < (dataArray[6].Length/3)); i++)
				{
					string split = dataArray[6].Substring(i*3, 3);
					request.splits.Add(split);
				}

			}
			
			i = 0;
			
			
			// Start points divided by player IDs is integer division. With one start entry per
			// seat it adds 1 to the board-tile count, so 4 players and 10 board tiles give 11.
			float moveCount = request.gameStartPoints.Count/request.gamePlayerIDs.Count + tilesOnBoard;
			
			request.moveIndex = moveCount;
			
			return request;
		}
	}
}
