/*
 * Loads the user's app requests and parses each one into game fields on a requestBank component.
 * It merges them with requests kept in a local ES2 file, keeps one entry per game, and splits the
 * result between the requests and GIPs lists according to whose turn it is. OnEnter first joins
 * the "Completed" array list of the child "Game Cleaner" into a snapshot string. parseRequests
 * compares the raw response, the stored local count and that snapshot with the previous run, and
 * raises theSame when nothing changed. Otherwise it rebuilds the lists through buildGameData,
 * loadLocalReqs and tidyRequests, and then sets the count outputs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Facebook;
using Facebook.Unity;
using Facebook.MiniJSON;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Downloads data from FB and fills the Request Bank.")]
	public class GetFacebookAppRequests : ArrayListActions
	{
		[ActionSection("Easy Save Parameters")]
		[RequiredField]
		[Tooltip("The name or absolute path of the file where our data will be stored. If the file doesn't exist, it will be created.")]
		public FsmString filename = "locReqs.tsu";
		
		[Tooltip("Whether to encrypt the data or not. If set to true, you must set an encryption password.")]
		public FsmBool encrypt = ES2GlobalSettings.defaultEncrypt;
		
		[Tooltip("The password to use for encryption if it is enabled.")]
		public FsmString encryptionPassword = ES2GlobalSettings.defaultEncryptionPassword;
		
		[ActionSection("SETTINGS")]
		[RequiredField]
		[Tooltip("This should be the Online Multiplayer Manager")]
		public FsmOwnerDefault requestBankObject;
		[Tooltip("The Final Game Board Position, for tile placement")]
		public FsmVector3 boardEnd;
		[Tooltip("The Owners ID for GIP processing.")]
		public FsmString myID;

		[ActionSection("OUTPUTS")]
		public FsmInt requestCount;
		public FsmInt GIPCount;
		[Tooltip("This event is called if an error occurs.")]
		public FsmEvent ifError;
		
		[ActionSection("EVENTS")]
		[RequiredField]
		public FsmEvent success;
		[RequiredField]
		public FsmEvent theSame;
		[RequiredField]
		public FsmEvent failed;
		
		[UIHint(UIHint.Description)]
		public string des1 = "Use this only when user is Logged-In successfully";
		
		/// <summary>
		/// The raw response from the previous parse, kept per instance so an identical repeat can
		/// be detected.
		/// </summary>
		private string lastResult;
		/// <summary>
		/// newCompleteds is the snapshot taken in OnEnter. oldCompleteds holds the previous run's
		/// snapshot for the change test.
		/// </summary>
		private string newCompleteds = string.Empty;
		private string oldCompleteds = string.Empty;
		/// <summary>
		/// The request count read from the local file's header on the previous run.
		/// </summary>
		private int oldLocalCount;

		
		public override void Reset()
		{
			requestBankObject = null;
			boardEnd = null;
			myID = null;
			
			requestCount = null;
			GIPCount = null;
			
			// These keep their existing Fsm variable objects and only reset the values, unlike the
			// fields above, which are set to null.
			filename.Value = "locReqs.tsu";
			encrypt.Value = ES2GlobalSettings.defaultEncrypt;
			encryptionPassword.Value = ES2GlobalSettings.defaultEncryptionPassword;
			
			success = null;
			theSame = null;
			failed = null;
		}
		
		public override void OnEnter()
		{
			// Requires a child named "Game Cleaner" under the bank object. The proxy set up here
			// is also what parseRequests later checks game IDs against.
			GameObject gcleaner = Fsm.GetOwnerDefaultTarget(requestBankObject).transform.Find ("Game Cleaner").gameObject;
			SetUpArrayListProxyPointer (gcleaner, "Completed");
			int count = 0;
			newCompleteds = string.Empty;
			// Items are joined with no separator, so ["ab","c"] and ["a","bc"] both give "abc".
			while (count < proxy.arrayList.Count) {
				newCompleteds += proxy.arrayList[count];
				count++;
			}

			if (FB.IsLoggedIn)
			{
				GetRequests();
			}
			else{
				Debug.LogWarning("This action only can be called after Loggin successfully");
			}
		}
		
		/// <summary>
		/// Static, so all instances share it, and each parsed response overwrites it.
		/// </summary>
		static List<object> newRequests = null;
		
		public static List<object> DeserializeJSONRequests(string response)
		{
			var dict = Json.Deserialize(response) as Dictionary<string, object>;
			object dataResult;
			var data = new List<object>();
			if(dict != null && dict.TryGetValue ("apprequests", out dataResult))
			{
				data = (List<object>)(((Dictionary<string, object>)dataResult)["data"]);
			}
			return data;
		}
		
		private void GetRequests(){
			FB.API("/me?fields=apprequests", HttpMethod.GET, parseRequests);
		}
		
		private void deleteRequest(string request){
			// Fire-and-forget: the null callback means the result of the delete is never observed.
			FB.API("/" + request, HttpMethod.DELETE, null);
		}
		
		/// <summary>
		/// Removes a local request by ID, then rewrites the whole ES2 file from
		/// rbCode.localRequests. The file holds a count followed by six strings per request, in the
		/// order loadLocalReqs reads them back.
		/// </summary>
		private void deleteFakeRequest(string request){
			GameObject thisRB = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank rbCode = thisRB.GetComponent<requestBank>();
			int loadTemp = rbCode.localRequests.FindIndex(r => r.requestID == request);
			rbCode.localRequests.RemoveAt(loadTemp);
			
			try
			{
				//Create object of settings to override defaults
				ES2Settings settings = new ES2Settings ();
				settings.encrypt = encrypt.Value;
				settings.encryptionPassword = encryptionPassword.Value;
				
				using(ES2Writer writer = ES2Writer.Create(filename.Value, settings))
				{
					int count = 0;

					writer.Write(rbCode.localRequests.Count);
					while(count < rbCode.localRequests.Count)
					{
						writer.Write(rbCode.localRequests[count].requestID);
						writer.Write(rbCode.localRequests[count].creationTime);
						writer.Write(rbCode.localRequests[count].senderID);
						writer.Write(rbCode.localRequests[count].senderName);
						writer.Write(rbCode.localRequests[count].message);
						writer.Write(rbCode.localRequests[count].data);
						count++;
					}
					
					writer.Save(false);
				}
				
				Debug.Log("Saved to " + filename.Value);
			}
			catch(System.Exception ex)
			{
				// A write failure raises ifError when it is set. Otherwise only the exception
				// message is logged.
				if(ifError != null)
				{
					Fsm.Event(ifError);
				}
				else
				{
					LogError(ex.Message);
				}
			}
		}
		
		private void parseRequests(IGraphResult result)
		{
			// Only the leading count of the local file is read, to detect local additions or
			// removals. A missing file or a read error leaves this at 0.
			int lRCount = 0;
			try
			{
				if(!ES2.Exists(filename.Value))
				{
					lRCount = 0;
				}
				else
				{
					ES2Settings settings = new ES2Settings(filename.Value);
					settings.encrypt = encrypt.Value;
					settings.encryptionPassword = encryptionPassword.Value;
					
					using(ES2Reader reader = ES2Reader.Create(filename.Value, settings))
					{
						lRCount = reader.Read<int>();
					}
					
					Debug.Log("Loaded from " + filename.Value);
				}
			}
			catch(System.Exception ex)
			{
				Debug.Log ("Loaded error");
				Debug.Log (ex.ToString());
			}
			// theSame is chosen only when the response text, the local count and the snapshot all
			// match the previous run, and an empty snapshot counts as unchanged. On the first run
			// lastResult is null, so any non-null response takes the else branch.
			if(result.RawResult == lastResult && lRCount == oldLocalCount && (newCompleteds == oldCompleteds || newCompleteds == string.Empty))
			{
				if(theSame != null)
				{
					Fsm.Event(theSame);
				}
			}
			else
			{
				// The baselines are updated before the error check, so an identical failed
				// response later counts as unchanged.
				lastResult = result.RawResult;
				oldLocalCount = lRCount;
				Debug.Log ("Deserializing Raw Result");
				Debug.Log (result.RawResult);
				newRequests = DeserializeJSONRequests(result.RawResult);
				Debug.Log ("Requests:" + newRequests.Count());
				if(!string.IsNullOrEmpty(result.Error))
				{
					requestCount.Value = 0;
					if(failed != null)
					{
						Fsm.Event(failed);
					}
				}
				else
				{
					GameObject thisRB = Fsm.GetOwnerDefaultTarget(requestBankObject);
					requestBank rbCode = thisRB.GetComponent<requestBank>();
					// The list is rebuilt from scratch on each change. Local requests are appended
					// after the online ones.
					rbCode.requests.Clear();
					for(int i = 0; i < newRequests.Count(); i++)
					{
						try{
							var info = (Dictionary<string, object>) newRequests[i];
							
							string id = (string) info["id"];
							
							string created = (string) info["created_time"];
							// created_time of the form YYYY-MM-DDTHH:MM:SS becomes YYYYMMDDHHMMSS.
							// This digit string sorts in time order, which tidyRequests relies on.
							var timestamp = new System.Text.StringBuilder(created.Substring(0,4));
							timestamp.Append(created.Substring(5,2));
							timestamp.Append(created.Substring(8,2));
							timestamp.Append(created.Substring(11,2));
							timestamp.Append(created.Substring(14,2));
							timestamp.Append(created.Substring(17,2));
							string timestampString = timestamp.ToString();

							var userinfo = (Dictionary<string, object>) info["from"];
							string senderID = (string) userinfo["id"];
							string senderName = (string) userinfo["name"];

							string message = (string) info["message"];
							
							string data = (string) info["data"];
							// Data of exactly "DECLINED" causes the online request to be deleted.
							// So does a game ID already present in the Completed list. Neither is
							// kept.
							if(data != "DECLINED")
							{
								// The game ID is the text before the first comma. With no comma,
								// Substring throws and the catch below skips the request.
								string checkID = data.Substring(0,data.IndexOf(","));
								if(proxy.arrayList.Contains(checkID))
								{
									deleteRequest(id);
								}
								else
								{
									requestBank.request newGame = new requestBank.request(id, timestampString, senderID, senderName, message, data);
									
									//Fill the blanks
									newGame = buildGameData(newGame);
									
									rbCode.requests.Add(newGame);
								}
							}
							else
							{
								deleteRequest(id);
							}
						}
						catch{
							// A malformed entry (a missing key, a wrong type, or a short field) is
							// skipped instead of failing the whole response.
							Debug.Log ("Dodgy request detected! Ignoring...");
						}
					}
					
					// Rebuilds localRequests from the file so the merge below uses the current
					// local store.
					loadLocalReqs();
					for(int i = 0; i < rbCode.localRequests.Count; i++)
					{
						rbCode.requests.Add(rbCode.localRequests[i]);
					}

					//REMOVE DUPLICATE GAMES AND SORT
					tidyRequests(rbCode.requests, rbCode.GIPs);
					
					//Output the request
					requestCount.Value = rbCode.requests.Count();
					// requestCount excludes the requests that tidyRequests moved into GIPs.
					GIPCount.Value = rbCode.GIPs.Count();
					if(success != null)
					{
						Fsm.Event(success);
					}
				}
			}

			oldCompleteds = newCompleteds;
		}
		
		/// <summary>
		/// Fills the game fields from the comma-separated data string, where N is the player count.
		/// Field 0 is the game ID. Field 1 packs turn, gameWin code, player count and next player.
		/// Fields 2 to N+1 hold one player slot each. Field N+2 holds N start-point characters
		/// followed by N stone characters. Field N+3 holds 36 three-character tile records.
		/// Optional fields N+4 and N+5 hold last tiles and splits.
		/// </summary>
		private requestBank.request buildGameData(requestBank.request request)
		{
			int count = 0;
			int dCount = 0;
			float bEX = boardEnd.Value.x;
			float bEZ = boardEnd.Value.z;
			float BOX = FsmVariables.GlobalVariables.FindFsmVector3 ("Board Offset").Value.x;
			float BOZ = FsmVariables.GlobalVariables.FindFsmVector3 ("Board Offset").Value.z;
			float gSize = FsmVariables.GlobalVariables.FindFsmFloat ("Grid Size").Value;
			int dCount2 = 0;//This counter counts the tiles placed on the board
			
			string[] process = request.data.Split(',');
			request.gameID = process[0];
			request.gameTurn = base64.decodeQuick(process[1].Substring(0,1));
			// The lowercase codes give the same gameWin as the digits and also set ended. Any
			// other character leaves both unchanged.
			switch(process[1].Substring(1,1)){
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
			// Player count and next player are single digits. A non-digit throws FormatException.
			int gamePlayers = System.Convert.ToInt32(process[1].Substring(2,1));
			request.gamePlayers = gamePlayers;
			int cP = System.Convert.ToInt32(process[1].Substring(3,1));
			request.nextPlayer = cP;
			// If no slot matches myID this stays 69. Slot indexes are below 9, so no stone code
			// then flags this request.
			int mypid = 69;
			
			while(count < gamePlayers)
			{
				string p = process[count+2];
				// A slot starting with "!" marks a declined player. The sender's ID is recorded
				// for that slot, and each following character is decoded into gameTilesPlayed.
				if(p.Substring(0,1) != "!")
				{
					string pid = base64.decodeFull(p);
					request.gamePlayerIDs.Add(pid);
					if(pid == myID.Value)
					{
						mypid = count;
					}
				}
				else{
					//THE PLAYER HAS DECLINED TO PLAY THIS GAME.
					request.gamePlayerIDs.Add (request.senderID);
					if(request.senderID == myID.Value)
					{
						mypid = count;
					}
					// Starting at 1 skips the leading "!".
					dCount = 1;//Yes, this is correct.
					while(dCount < p.Length)
					{
						request.gameTilesPlayed.Add(base64.decodeQuick(p.Substring(dCount,1)));
						dCount++;
					}
					dCount = 0;
				}
				
				// "X" marks a declined player. Otherwise a decoded start point above 0 adds a name
				// such as "StartGlow05" for 5, and 0 adds null.
				if(process[2+gamePlayers].Substring(count,1) != "X")
				{
					int sP = base64.decodeQuick(process[2+gamePlayers].Substring(count,1));
					if(sP > 0)
					{
						request.gameStartPoints.Add("StartGlow" + sP.ToString("00"));
					}
					else
					{
						request.gameStartPoints.Add(null);
					}
				}
				else{
					//THE PLAYER HAS DECLINED TO PLAY THIS GAME.
					request.gameStartPoints.Add("declined");
				}
				
				// In the stone codes, 0 adds null and 1-8 pick a colour. Lowercase a-h pick the
				// same colours and set elimnated, and uppercase A-H also set justBlown. The flags
				// are set only for the slot that matched myID.
				if(process[2+gamePlayers].Substring(count+gamePlayers,1) != "X")
				{
					string stonenumber = process[2+gamePlayers].Substring(count+gamePlayers,1);
					switch(stonenumber){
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
						if(mypid == count)
						{
							request.elimnated = true;
						}
						break;
					case "b":
						request.gameStones.Add("Stone - Blue");
						if(mypid == count)
						{
							request.elimnated = true;
						}
						break;
					case "c":
						request.gameStones.Add("Stone - Green");
						if(mypid == count)
						{
							request.elimnated = true;
						}
						break;
					case "d":
						request.gameStones.Add("Stone - Grey");
						if(mypid == count)
						{
							request.elimnated = true;
						}
						break;
					case "e":
						request.gameStones.Add("Stone - Orange");
						if(mypid == count)
						{
							request.elimnated = true;
						}
						break;
					case "f":
						request.gameStones.Add("Stone - Red");
						if(mypid == count)
						{
							request.elimnated = true;
						}
						break;
					case "g":
						request.gameStones.Add("Stone - White");
						if(mypid == count)
						{
							request.elimnated = true;
						}
						break;
					case "h":
						request.gameStones.Add("Stone - Yellow");
						if(mypid == count)
						{
							request.elimnated = true;
						}
						break;
					case "A":
						request.gameStones.Add("Stone - Black");
						if(mypid == count)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "B":
						request.gameStones.Add("Stone - Blue");
						if(mypid == count)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "C":
						request.gameStones.Add("Stone - Green");
						if(mypid == count)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "D":
						request.gameStones.Add("Stone - Grey");
						if(mypid == count)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "E":
						request.gameStones.Add("Stone - Orange");
						if(mypid == count)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "F":
						request.gameStones.Add("Stone - Red");
						if(mypid == count)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "G":
						request.gameStones.Add("Stone - White");
						if(mypid == count)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					case "H":
						request.gameStones.Add("Stone - Yellow");
						if(mypid == count)
						{
							request.elimnated = true;
							request.justBlown = true;
						}
						break;
					}
				}
				else{
					//THE PLAYER HAS DECLINED TO PLAY THIS GAME.
					request.gameStones.Add("declined");
				}
				count++;
			}//End


			count = 0;
			// Exactly 36 records are read. Index 35 is always named DragonTile, and its first
			// character is not decoded.
			while(count < 36)
			{
				int ACount = count*3;
				string tile = null;
				if(count != 35)
				{
					tile = "Tile" + base64.decodeQuick(process[3+gamePlayers].Substring(ACount,1)).ToString("00");
				}
				else{
					tile = "DragonTile";
				}
				// The second character gives the location. A value of 0 stacks the tile off the
				// board, 1 to 8 leave position and orientation at zero, and 9 or more map onto a
				// six-wide board grid.
				int loc = base64.decodeQuick(process[3+gamePlayers].Substring(ACount+1,1));
				Vector3 tilePosition = Vector3.zero;
				Vector3 tileOrientation = Vector3.zero;
				Vector3 DA = new Vector3(16.56f,2.95f,-40f);
				Vector3 DB = new Vector3(10.16f,2.95f,-40f);
				float dtileGap = 0.15f;
				float dtilex = 0f;
				float dtiley = 0f;
				float dtilez = 0f;
				if(loc == 0){
					// Tiles 0-17 stack at DA and tiles 18-34 at DB, each 0.15 lower than the last.
					// For example, count 20 gives y = 2.95 - 2*0.15 = 2.65.
					if(count < 18){
						dtilex = DA.x;
						dtiley = DA.y - (count*dtileGap);
						dtilez = DA.z;
					}else{
						dtilex = DB.x;
						dtiley = DB.y - ((count-18)*dtileGap);
						dtilez = DB.z;
					}
					tilePosition = new Vector3(dtilex,dtiley,dtilez);
					tileOrientation = new Vector3(0,-180,-180);
				}
				if(loc > 8){
					// For loc 23, boardLoc is 14, giving column BX 2 and row BZ 2. So x = bEX +
					// BOX - 2*gSize and z = bEZ + BOZ + 2*gSize.
					int boardLoc = loc -9;
					int BX = boardLoc % 6;
					int BZ = (boardLoc - BX)/6;
					float offsetX = bEX + BOX-(BX*gSize);
					float offsetY = 0;
					float offsetZ = bEZ + BOZ+(BZ*gSize);
					tilePosition = new Vector3(offsetX,offsetY,offsetZ);
					// The third character is a digit of quarter turns about Y. dCount2 counts the
					// tiles placed on the board for moveIndex.
					tileOrientation = new Vector3(0,System.Convert.ToSingle(process[3+gamePlayers].Substring(ACount+2,1))*90,0);
					dCount2++;
				}
				request.gameTiles.Add(new requestBank.tile(tile,tilePosition,tileOrientation,loc));
				count++;
			}//End
			
			//Last Tiles
			count = 0;
			// Each last-tile entry is two characters: tile, then placer. There are at most 4
			// entries, or N-1 when there are fewer than 5 players, capped by the field length. For
			// 3 players and "a1b2c3", that gives 2 entries.
			if(process.Length > gamePlayers+4 && process[gamePlayers+4].Length > 0)
			{
				int lastIt = 4;
				if(gamePlayers < 5){
					lastIt = gamePlayers-1;
				}
				if(process[gamePlayers+4].Length < lastIt*2)
				{
					lastIt = process[gamePlayers+4].Length/2;
				}
				for(int i = 0; i < lastIt; i++)
				{
					//Last Tile
					string lastTile = null;
					if(count != 35)
					{
						lastTile = "Tile" + base64.decodeQuick(process[gamePlayers+4].Substring(i*2,1)).ToString("00");
					}
					else{
						lastTile = "DragonTile";
					}
					request.gameLastTiles.Add(lastTile);
					
					//Last Placer
					string lastPlacer = null;
					lastPlacer = "Player " + process[gamePlayers+4].Substring(i*2+1,1);
					request.gameLastPlacers.Add(lastPlacer);
					
				}//End Last Tiles
			}
			
			count = 0;
			if(process.Length > gamePlayers+5)
			{
				// Three characters per split. A trailing remainder shorter than three is ignored.
				int count2 = process[gamePlayers+5].Length/3;
				while(count < count2)
				{
					string split = process[gamePlayers+5].Substring(count*3, 3);
					request.splits.Add(split);
					count++;
				}
			}
			
			count = 0;
			// Uses integer division before adding the board tiles. For example, 4 start points
			// over 4 player IDs with 5 board tiles gives 1 + 5 = 6.
			float moveNumber = (request.gameStartPoints.Count / request.gamePlayerIDs.Count) + dCount2;
			request.moveIndex = moveNumber;
			return request;
		}
		
		/// <summary>
		/// Sorts each game's entries together with the preferred one first: ended, then justBlown,
		/// then higher moveIndex, then newest. It keeps only that first entry and deletes the
		/// others, online or from the local file, then re-sorts newest first. Finally it moves into
		/// GIPList every request that has not ended, is not justBlown, and whose next player is not
		/// myID.
		/// </summary>
		void tidyRequests(List<requestBank.request> reqList, List<requestBank.request> GIPList)
		{
			reqList.Sort(delegate(requestBank.request req1, requestBank.request req2) //// GROUPING BY GAME, LATEST STATE FIRST
			{
				if(req1.gameID != req2.gameID)
				{
					return req1.gameID.CompareTo(req2.gameID);
				}
				if(req1.ended != req2.ended)
				{
					// Negated so that true sorts before false.
					return -req1.ended.CompareTo(req2.ended);
				}
				if(req1.justBlown != req2.justBlown)
				{
					return -req1.justBlown.CompareTo(req2.justBlown);
				}
				if(req1.moveIndex != req2.moveIndex)
				{
					return -req1.moveIndex.CompareTo(req2.moveIndex);
				}
				// Compared as strings. For the digit-only timestamps built in parseRequests, this
				// orders newest first.
				return -req1.creationTime.CompareTo(req2.creationTime);
			});
			Debug.Log ("Sorted!");
			//REMOVE DUPLICATE GAMES!
			int count = 0;
			string lastID = string.Empty;
			string thisID = string.Empty;
			while(count < reqList.Count)
			{
				thisID = reqList[count].gameID;
				if(thisID == lastID)
				{
					// IDs beginning with "Fake" live in the local file and are removed from it.
					// Others are deleted through the Graph API. An ID shorter than four characters
					// throws here.
					if(reqList[count].requestID.Substring(0,4) == "Fake")
					{
						deleteFakeRequest(reqList[count].requestID);
					}
					else{
						deleteRequest(reqList[count].requestID);
					}
					reqList.RemoveAt(count);
					// Stepping back keeps the index on the element that slid into the removed
					// slot.
					count--;
				}
				lastID = thisID;
				count++;
			}
			reqList.Sort(delegate(requestBank.request req1, requestBank.request req2) //// SORTING BY CREATION TIME
			{
				return -req1.creationTime.CompareTo(req2.creationTime);
			});
			//SORT TURNS IN SEPARATE LIST.
			GIPList.Clear ();
			int nextPlayer = 0;
			string whoseTurn = string.Empty;
			count = 0;

			while(count < reqList.Count)
			{
				nextPlayer = reqList[count].nextPlayer;
				if(reqList[count].ended)
				{
					// An ended game counts as the owner's turn, so it always stays in reqList.
					whoseTurn = myID.Value;
				}
				else{
					whoseTurn = reqList[count].gamePlayerIDs[nextPlayer];
				}
				if(whoseTurn != myID.Value)
				{
					if(reqList[count].justBlown == false)
					{
						if(reqList[count].ended == false)
						{
							GIPList.Add(reqList[count]);
							reqList.RemoveAt(count);
							count--;
						}
					}
				}
				count++;
			}
		}
		
		/// <summary>
		/// Rebuilds rbCode.localRequests from the ES2 file and parses each entry through
		/// buildGameData. It reads the count, then six strings per request in the order
		/// deleteFakeRequest writes them. A missing file just empties the list.
		/// </summary>
		void loadLocalReqs()
		{
			try
			{
				if(!ES2.Exists(filename.Value))
				{
					GameObject thisRB = Fsm.GetOwnerDefaultTarget(requestBankObject);
					requestBank rbCode = thisRB.GetComponent<requestBank>();
					rbCode.localRequests.Clear();
				}
				else
				{
					ES2Settings settings = new ES2Settings(filename.Value);
					settings.encrypt = encrypt.Value;
					settings.encryptionPassword = encryptionPassword.Value;
					
					using(ES2Reader reader = ES2Reader.Create(filename.Value, settings))
					{
						int count = 0;
						int count2 = reader.Read<int>();
						GameObject thisRB = Fsm.GetOwnerDefaultTarget(requestBankObject);
						requestBank rbCode = thisRB.GetComponent<requestBank>();
						// The list is cleared only after the count is read. A failure while
						// reading entries leaves it partly filled.
						rbCode.localRequests.Clear();
						while(count < count2)
						{
							string requestID = reader.Read<string>();
							string creationTime = reader.Read<string>();
							string senderID = reader.Read<string>();
							string senderName = reader.Read<string>();
							string message = reader.Read<string>();
							string data = reader.Read<string>();
							requestBank.request lRequest = new requestBank.request(requestID,creationTime,senderID,senderName,message,data);
							lRequest = buildGameData(lRequest);
							rbCode.localRequests.Add(lRequest);
							count++;
						}
					}
					
					Debug.Log("Loaded from " + filename.Value);
				}
			}
			catch(System.Exception ex)
			{
				// A load failure is logged, and signalled when there is an ifError event.
				LogError(ex.Message);
				if(ifError != null)
				{
					Fsm.Event(ifError);
				}
			}
		}
	}
}
