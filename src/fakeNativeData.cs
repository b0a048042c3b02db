/*
 * Builds a fake turn-based request from a debug string so the native flow can run without a live
 * match. OnEnter empties the requestBank on the manager object and has buildGameData decode the
 * string into a new request. It stores that request as the only entry, then copies its fields into
 * FSM outputs and into named array lists on the manager and on the global Game Manager. The other
 * native actions read bank.requests[0], so they see this request once it has run. buildGameData
 * needs the global Board Offset and Grid Size variables, and OnEnter looks up scene objects named
 * Tiles and Stones.
 */
using System;
using UnityEngine;

 
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Creates fake data for debugging on PC.")]
	public class fakeNativeData : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the turn based data holder.")]
		[RequiredField]
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;
		
		[Tooltip("The object holding the Start Glows")] 
		public FsmGameObject startParent;
		
		[Tooltip("The Final Game Board Position, for tile placement")] 
		public FsmVector3 boardEnd;
		
		[Tooltip("The fake data")] 
		public FsmString fakeData;
		
		[ActionSection("Output")]
		
		[Tooltip("Has the game been won?")]
		public FsmString gameWin;
		
		[Tooltip("The number of players")] 
		public FsmInt gamePlayers;
		
		[Tooltip("The current turn")] 
		public FsmInt gameTurn;
		
		[Tooltip("The index of the player whose turn it is")] 
		public FsmInt currentPlayerIndex;
		
		
		public override void Reset()
		{
			manager = null;
			startParent = null;
			boardEnd = null;
			// Default debug payload, in the comma-separated layout that buildGameData parses.
			// Fields 5 and 6 are optional.
			fakeData = "NATIVE,1021,!10,HI23,tl0210g10j10500y00n00m00p00x00800300c00k00900s00400v00l00000e00d00u00b00600r00i00a00q00700o00100w00h00f00z00,t1,";
			gameWin = null;
			gamePlayers = null;
			gameTurn = null;
			currentPlayerIndex = null;
		}
		
		
		public override void OnEnter()
		{
			int iterator = 0;
			
			GameObject target = Fsm.GetOwnerDefaultTarget(manager);
			
			requestBank bank = target.GetComponent<requestBank>();
			// Clearing first leaves this fake request at index 0, which is where the other native
			// actions read.
			bank.requests.Clear();
			
			NativeTurnbasedData ntbd = target.GetComponent<NativeTurnbasedData>();
			
			string requestID = "NATIVE";
			string creationTime = "VOID";
			string senderID = "VOID";
			string senderName = "VOID";
			string message = "VOID";
			string data = fakeData.Value;
			requestBank.request r = new requestBank.request(requestID,creationTime,senderID,senderName,message,data);
			r = buildGameData(r);
			bank.requests.Add(r);
			
			gameWin.Value = r.gameWin;
			gamePlayers.Value = r.gamePlayers;
			gameTurn.Value = r.gameTurn;
			currentPlayerIndex.Value = r.nextPlayer;
			
			// do ID stuff
			SetUpArrayListProxyPointer(target,"Selected IDs");
			// Player IDs are copied in seat order, so a list index matches the seat index used in
			// field 3.
			proxy.arrayList.Clear();
			for(;iterator<r.gamePlayerIDs.Count;iterator++)
			{
				proxy.arrayList.Add(r.gamePlayerIDs[iterator]);
			}
			iterator = 0;
			
			Transform t = startParent.Value.transform;
			SetUpArrayListProxyPointer(target,"Start Points");
			proxy.arrayList.Clear();
			for(;iterator<r.gameStartPoints.Count;iterator++)
			{
				// A declined seat keeps a null placeholder so later seats keep their index. Every
				// named glow must be a child of startParent: Transform.Find returns null for a
				// missing name, and reading gameObject then throws.
				if(r.gameStartPoints[iterator] == "declined")
				{
					proxy.arrayList.Add(null);
				}
				else if(!string.IsNullOrEmpty(r.gameStartPoints[iterator]))
				{
					// A seat with no start point yet is skipped.
					GameObject go = t.Find(r.gameStartPoints[iterator]).gameObject;
					if(go != t.gameObject)
					{
						proxy.arrayList.Add(go);
					}
				}
			}
			iterator = 0;
			
			// Stones follow the same rules as start points. Declined gives null, an empty entry
			// (stone code 0) is skipped, and any other name must exist under the Stones object.
			Transform t2 = GameObject.Find("Stones").transform;
			SetUpArrayListProxyPointer(target,"Stones");
			proxy.arrayList.Clear();
			for(;iterator<r.gameStones.Count;iterator++)
			{
				if(r.gameStones[iterator] == "declined")
				{
					proxy.arrayList.Add(null);
				}
				else if(!string.IsNullOrEmpty(r.gameStones[iterator]))
				{
					GameObject go = t2.Find(r.gameStones[iterator]).gameObject;
					if(go != t2.gameObject)
					{
						proxy.arrayList.Add(go);
					}
				}
			}
			iterator = 0;
			
			// Tiles Placed receives the decoded integers from field 2, not game objects.
			SetUpArrayListProxyPointer(target,"Tiles Placed");
			proxy.arrayList.Clear();
			for(;iterator<r.gameTilesPlayed.Count;iterator++)
			{
				proxy.arrayList.Add(r.gameTilesPlayed[iterator]);
			}
			iterator = 0;
			
			Transform t1 = GameObject.Find("Tiles").transform;
			// The full tile list goes on the global Game Manager in the same order as
			// request.gameTiles. initNativeTiles relies on that order to position each tile.
			SetUpArrayListProxyPointer(FsmVariables.GlobalVariables.FindFsmGameObject("Game Manager").Value,"Tiles");
			proxy.arrayList.Clear();
			for(;iterator<r.gameTiles.Count;iterator++)
			{
				GameObject go = t1.Find(r.gameTiles[iterator].tileName).gameObject;
				proxy.arrayList.Add(go);
			}
			iterator = 0;
			
			SetUpArrayListProxyPointer(target,"Last Tiles");
			proxy.arrayList.Clear();
			for(;iterator<r.gameLastTiles.Count;iterator++)
			{
				// Each last-tile name from field 5 must match a child of the Tiles object.
				proxy.arrayList.Add(t1.Find(r.gameLastTiles[iterator]).gameObject);
			}
			iterator = 0;
			
			SetUpArrayListProxyPointer(target,"Last Placers");
			proxy.arrayList.Clear();
			for(;iterator<r.gameLastPlacers.Count;iterator++)
			{
				proxy.arrayList.Add(r.gameLastPlacers[iterator]);
			}
			iterator = 0;
			
			SetUpArrayListProxyPointer(target,"Splits");
			proxy.arrayList.Clear();
			for(;iterator<r.splits.Count;iterator++)
			{
				proxy.arrayList.Add(r.splits[iterator]);
			}
			iterator = 0;
			
			Finish();
		}
		
		/// <summary>
		/// Decodes request.data field by field into the request and returns the same object. The
		/// fields are: 0, the game ID; 1, four characters packing turn, win mode, player count and
		/// next player; 2, tiles played; 3, start characters then stone characters per seat; 4, 36
		/// three-character tile records. Optional fields 5 and 6 hold last placements and splits.
		/// </summary>
		private requestBank.request buildGameData(requestBank.request request)
		{
			int i = 0;
			int x = 0;
			
			float endBoardX = boardEnd.Value.x;
			float endBoardZ = boardEnd.Value.z;
			
			// Board positions are measured from Board Offset plus boardEnd in X and Z. The Y of
			// both is ignored.
			float startX = FsmVariables.GlobalVariables.FindFsmVector3("Board Offset").Value.x;
			float startZ = FsmVariables.GlobalVariables.FindFsmVector3("Board Offset").Value.z;
			float gridSize = FsmVariables.GlobalVariables.FindFsmFloat("Grid Size").Value;
			int tilesOnBoard = 0;
			
			string[] splitData = request.data.Split(',');
			request.gameID = splitData[0];
			// The turn comes from passing the first character of field 1 to base64.decodeQuick.
			request.gameTurn =
				(base64.decodeQuick(splitData[1].Substring(0,1)));
			// Last, Longest, Most, LastWin, LongestWin, MostWin
			switch(splitData[1].Substring(1,1))
			{
			// Digits 0 to 2 choose the win rule for a running game. Letters a to c choose the same
			// rules and mark the game ended. Any other character leaves gameWin and ended
			// untouched.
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
			
			int players = Convert.ToInt32(splitData[1].Substring(2,1));
			request.gamePlayers = players;
			
			// Both values are single digits. For example, if the last two characters of field 1
			// are 4 and 1, there are 4 players and seat 1 moves next.
			int nextPlayerIndex = Convert.ToInt32(splitData[1].Substring(3,1));
			request.nextPlayer = nextPlayerIndex;
			
			// read in IDs - FOR TESTING WILL ADD FAKES
			request.gamePlayerIDs.Add("g00000000000000000001");
			// This second ID is the one the seat loop below treats as the local player.
			request.gamePlayerIDs.Add("100000000000000000002");
			// Each further player gets a fake ID of the first one's form.
			for(i = 2;i < players;i++)
			{
				// For i = 2 this adds g followed by 3 zero-padded to twenty digits, so every seat
				// gets an ID.
				request.gamePlayerIDs.Add("g" + (i + 1).ToString("00000000000000000000"));
			}
			i = 0;
			
			// read in tiles played
			for(x = 1;x < splitData[2].Length;x++)
			{
				// Character 0 of field 2 is skipped; each following character is decoded into one
				// entry.
				request.gameTilesPlayed.Add(base64.decodeQuick(
						splitData[2].Substring(x,1))
				);
			}
			x = 0;
			
			// 69 is outside any seat index, so no elimination flag can be set until the local ID
			// is found. With two or more players it becomes 1.
			int playerPosition = 69;
			
			// read in stone/start data and deal with player eliminations
			for(;i<players;i++)
			{
				if(request.gamePlayerIDs[i] == "100000000000000000002")
				{
					playerPosition = i;
				}
				
				// read in Start Data
				if(splitData[3].Substring(i,1) != "X")
				{
					// k = 7 gives StartGlow07, and 0 gives a null entry. An X is handled below and
					// gives declined instead.
					int k = base64.decodeQuick(splitData[3].Substring(i,1));
					if(k > 0)
					{
						request.gameStartPoints.Add("StartGlow" + k.ToString("00"));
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
				
				// read in stone data
				if(splitData[3].Substring(i+players,1) != "X")
				{
					// Stone characters sit at offset players + i. Digits 1 to 8, letters a to h
					// and letters A to H name the same eight stones. Letters flag elimination, and
					// capitals also flag just blown, but only for the local seat. A character
					// outside these cases adds nothing, so later stones shift down one index.
					switch(splitData[3].Substring(i+players,1))
					{
						// every scenario covered here:
						//  - stone declined
						//  - eliminated from game
						//  - eliminated from game just now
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
						if(playerPosition == i)
						{
							request.elimnated = true;
						}
						break;
					case "b":
						request.gameStones.Add("Stone - Blue");
						if(playerPosition == i)
						{
							request.elimnated = true;
						}
						break;
					case "c":
						request.gameStones.Add("Stone - Green");
						if(playerPosition == i)
						{
							request.elimnated = true;
						}
						break;
					case "d":
						request.gameStones.Add("Stone - Grey");
						if(playerPosition == i)
						{
							request.elimnated = true;
						}
						break;
					case "e":
						request.gameStones.Add("Stone - Orange");
						if(playerPosition == i)
						{
							request.elimnated = true;
						}
						break;
					case "f":
						request.gameStones.Add("Stone - Red");
						if(playerPosition == i)
						{
							request.elimnated = true;
						}
						break;
					case "g":
						request.gameStones.Add("Stone - White");
						if(playerPosition == i)
						{
							request.elimnated = true;
						}
						break;
					case "h":
						request.gameStones.Add("Stone - Yellow");
						if(playerPosition == i)
						{
							request.elimnated = true;
						}
						break;
					case "A":
						request.gameStones.Add("Stone - Black");
						if(playerPosition == i)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "B":
						request.gameStones.Add("Stone - Blue");
						if(playerPosition == i)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "C":
						request.gameStones.Add("Stone - Green");
						if(playerPosition == i)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "D":
						request.gameStones.Add("Stone - Grey");
						if(playerPosition == i)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "E":
						request.gameStones.Add("Stone - Orange");
						if(playerPosition == i)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "F":
						request.gameStones.Add("Stone - Red");
						if(playerPosition == i)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "G":
						request.gameStones.Add("Stone - White");
						if(playerPosition == i)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "H":
						request.gameStones.Add("Stone - Yellow");
						if(playerPosition == i)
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
			x = 0;
			
			// board loading happens here:
			for(i = 0; i < (36); i++)
			{
				// Each tile uses three characters of field 4: tile number, board position and
				// rotation. For example, the record for index 10 starts at character 30.
				int k = (i) * 3;
				string name = null;
				if(i != 35)
				{
					name = "Tile" + base64.decodeQuick(splitData[4].Substring(k,1)).ToString("00");
				}
				else
				{
					// The 36th record ignores its number character and is always named DragonTile.
					name = "DragonTile";
				}
				int position = base64.decodeQuick(splitData[4].Substring(k+1,1));
				Vector3 tilePos = Vector3.zero;
				Vector3 tileEuler = Vector3.zero;
				Vector3 offBoardPos1 = new Vector3(16.56f,2.95f,-40f);
				Vector3 offBoardPos2 = new Vector3(10.16f,2.95f,-40f);
				
				float boxOffset = 0.15f;
				float placementX = 0;
				float placementY = 0;
				float placementZ = 0;
				
				// not placed yet
				if(position == 0)
				{
					// Unplaced tiles are stacked in two columns of 18, each one lower by
					// boxOffset. Index 3 lands at y 2.5 in the first column; index 20 lands at y
					// 2.65 in the second.
					if(i < 18)
					{
						placementX = offBoardPos1.x;
						placementY = offBoardPos1.y - (i * boxOffset);
						placementZ = offBoardPos1.z;
					}
					else
					{
						placementX = offBoardPos2.x;
						placementY = offBoardPos2.y - ((i-18) * boxOffset);
						placementZ = offBoardPos2.z;
					}
					
					tilePos = new Vector3(placementX,placementY,placementZ);
					tileEuler = new Vector3(0, -180, -180);
				}
				// placed on board
				if(position > 8)
				{
					// Positions 9 and up map to a grid six tiles wide. Position 20 gives j 11,
					// column 5, row 1, so X steps down and Z steps up by gridSize from the board
					// corner. Positions 1 to 8 match neither branch and keep zero position and
					// rotation.
					int j = (position - 9);
					int tileX = j % 6;
					int tileZ = j / 6;
					
					float posX = (endBoardX + startX) - (tileX * gridSize);
					float posY = 0;
					float posZ = (endBoardZ + startZ) + (tileZ * gridSize);
					
					tilePos = new Vector3(posX,posY,posZ);
					// The third character is parsed as a number and multiplied by 90, so 2 gives
					// 180 degrees. A non-numeric character throws.
					tileEuler = new Vector3(0,Convert.ToSingle(splitData[4].Substring(k + 2, 1)) * 90,0);
					
					tilesOnBoard += 1;
				}
				
				request.gameTiles.Add(
					new requestBank.tile(name, tilePos, tileEuler, position)
				);
			}
			
			// LastTiles data, for drawing junk
			if(splitData.Length > 5)
			{
				if(splitData[5].Length > 0)
				{
					// There are at most four last placements, or one fewer than the player count
					// when there are fewer than five players. It is never more than the pairs
					// field 5 holds: 3 players with six characters gives 2.
					int max = 4;
					if(players < 5)
					{
						max = players - 1;
					}
					if(splitData[5].Length < (max * 2))
					{
						max = (splitData[5].Length / 2);
					}
					
					for(i=0;i<max;i++)
					{
						string lastTileName = null;
						if(i != 35)
						{
							lastTileName = "Tile" + base64.decodeQuick(splitData[5].Substring(i*2,1)).ToString("00");
						}
						else
						{
							lastTileName = "DragonTile";
						}
						request.gameLastTiles.Add(lastTileName);
						
						string lastTilePlacer = null;
						lastTilePlacer = "Player " + splitData[5].Substring((i*2)+1,1);
						
						request.gameLastPlacers.Add(lastTilePlacer);
					}
				}
			}
			i = 0;
			
			// wild Card Data
			if(splitData.Length > 6)
			{
				// Characters beyond a multiple of three are dropped.
				int l = splitData[6].Length / 3;
				for(i=0;i<l;i++)
				{
					string splitString = splitData[6].Substring((i*3),3);
					request.splits.Add(splitString);
				}
			}
			i = 0;
			
			// calculate the move Index
			float moveIndex = (request.gameStartPoints.Count / request.gamePlayerIDs.Count) + tilesOnBoard;
			// With two or more players, start points and IDs both number the players. The integer
			// division then gives 1, so the move index is 1 plus the placed tiles, stored as a
			// float.
			request.moveIndex = moveIndex;
			
			return request;
		}
	}
}
