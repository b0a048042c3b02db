/*
 * Custom PlayMaker actions for a tile-and-stone board game. Two of them work as a pair: one writes
 * a whole match to a single Easy Save file and the other reads it back. The rest make small
 * changes to tweens, rendering, timing, quality and player settings. SaveGame collects values from
 * the tile dealer and game manager FSMs, their array-list proxies, each player's PlayerData and
 * the save manager's lists, and writes them by position with no keys. LoadGame reads the values
 * back in exactly that order and rebuilds the scene by finding objects by name under the Tiles,
 * Stones and pool parents, so any change to the write order must be matched in the read order.
 * Both inherit SetUpArrayListProxyPointer, which repoints a shared proxy field, so each list
 * access uses whichever proxy was set up last.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Writes the current match to one file. It only reads the fields below and the FSM variables
    /// named in OnEnter; it never changes them.
    /// </summary>
    [ActionCategory("Tordevik")]
    public class SaveGame : ArrayListActions
    {
        [ActionSection("Globals")]

        [RequiredField]
        public FsmString GameMode;
        [RequiredField]
        public FsmString WinCondition;
        [RequiredField]
        public FsmInt NumberOfPlayers;

        [ActionSection("Game Objects")]

        [RequiredField]
        public FsmGameObject GameManager;
        [RequiredField]
        public FsmGameObject TileDealer;
        [RequiredField]
        public FsmGameObject DeckFront;
        [RequiredField]
        public FsmGameObject DeckBack;
        /// <summary>
        /// Source of the "Split Splines" and "Split Points" array-list proxies, which are written
        /// last.
        /// </summary>
        [RequiredField]
        public FsmGameObject SaveManager;

        /// <summary>
        /// When set, a failure sends this event and the exception message is not logged. When it is
        /// null, the message is logged instead.
        /// </summary>
        [Tooltip("This event is called if an error occurs.")]
        public FsmEvent ifError;

        [ActionSection("Easy Save Parameters")]

        [RequiredField]
        [Tooltip("The name or absolute path of the file where our data will be stored. If the file doesn't exist, it will be created.")]
		public FsmString filename = "defaultFile.txt";
		[Tooltip("Whether to encrypt the data or not. If set to true, you must set an encryption password.")]
		public FsmBool encrypt = ES2GlobalSettings.defaultEncrypt;
		[Tooltip("The password to use for encryption if it is enabled.")]
        public FsmString encryptionPassword = ES2GlobalSettings.defaultEncryptionPassword;

        /// <summary>
        /// Clears every global and object reference and restores the file settings to their
        /// defaults. Filename, encrypt and password are assigned through .Value, so the existing
        /// Fsm wrappers are kept rather than replaced.
        /// </summary>
        public override void Reset()
        {
            GameMode = null;
            WinCondition = null;
            NumberOfPlayers = null;

            GameManager = null;
            TileDealer = null;
            DeckFront = null;
            DeckBack = null;
            SaveManager = null;

			filename.Value = "defaultFile.txt";
			encrypt.Value = ES2GlobalSettings.defaultEncrypt;
			encryptionPassword.Value = ES2GlobalSettings.defaultEncryptionPassword;
        }

        /// <summary>
        /// Opens an ES2 writer and writes every value in a fixed order, then saves and finishes.
        /// Any exception skips Finish and is handled in the catch block.
        /// </summary>
        public override void OnEnter()
        {
            try
            {
                ES2Settings settings = new ES2Settings();
                settings.encrypt = encrypt.Value;
                settings.encryptionPassword = encryptionPassword.Value;

                // The using block disposes the writer even when a write throws partway through.
                using(ES2Writer writer = ES2Writer.Create(filename.Value, settings))
                {
                    // i and j are reused across all the loops below and reset to zero after each
                    // one, because every for loop starts from the counter's current value.
                    int i = 0;
                    int j = 0;

                    // Header values, which LoadGame reads back first: mode, win condition, then
                    // player count.
                    writer.Write<string>(GameMode.Value);
                    writer.Write<string>(WinCondition.Value);
                    writer.Write<int>(NumberOfPlayers.Value);

                    GameObject tiledealer = TileDealer.Value;
                    PlayMakerFSM dealerfsm = ActionHelpers.GetGameObjectFsm(tiledealer, "Tile Dealer");
                    // Only the current player's name is stored. LoadGame re-links it by comparing
                    // this name against the "Player N" names it assigns.
                    writer.Write<string>(dealerfsm.FsmVariables.GetFsmGameObject("Current Player").Value.name);
                    writer.Write<int>(dealerfsm.FsmVariables.GetFsmInt("Next Tile Index").Value);
                    writer.Write<int>(dealerfsm.FsmVariables.GetFsmInt("Players Left").Value);
                    writer.Write<int>(dealerfsm.FsmVariables.GetFsmInt("Dead Player Count").Value);

                    GameObject gamemanager = GameManager.Value;
                    PlayMakerFSM gamefsm = ActionHelpers.GetGameObjectFsm(gamemanager, "Game Manager");
                    writer.Write<int>(gamefsm.FsmVariables.GetFsmInt("Player Count").Value);
                    writer.Write<int>(gamefsm.FsmVariables.GetFsmInt("Dead Player Count").Value);

                    // Deck transforms are written as whole Transform records; LoadGame reads them
                    // back into the same two objects.
                    writer.Write<Transform>(DeckFront.Value.transform);
					writer.Write<Transform>(DeckBack.Value.transform);

                    // Each SetUpArrayListProxyPointer call repoints the inherited proxy field, so
                    // the loops that follow read this "Tiles" list.
                    SetUpArrayListProxyPointer(gamemanager, "Tiles");
                    System.Collections.Generic.List<string> tilenames = new System.Collections.Generic.List<string>();
					for(; i < proxy.arrayList.Count; i++)
					{
						GameObject obj = proxy.arrayList[i] as GameObject;
                        if(obj != null)
                        {
                            tilenames.Add(obj.name);
                        }
                        else
                        {
                            // An empty slot is stored as the marker "--NULL--" so the name list
                            // keeps the same length and positions as the proxy.
                            tilenames.Add("--NULL--");
                        }
					}
                    i = 0;
                    // The names go first, then one transform per entry in the same order. LoadGame
                    // pairs names and transforms by that order.
                    writer.Write<string>(tilenames);

					// This loop reads obj.transform for every entry, so every slot in Tiles must
					// hold a GameObject here.
					for(; i < proxy.arrayList.Count; i++)
					{
						GameObject obj = proxy.arrayList[i] as GameObject;
						writer.Write<Transform>(obj.transform);
					}
                    i = 0;

                    SetUpArrayListProxyPointer(gamemanager, "Placed Tiles");
                    System.Collections.Generic.List<string> placedtilenames = new System.Collections.Generic.List<string>();
                    for(; i < proxy.arrayList.Count; i++)
                    {
                        GameObject obj = proxy.arrayList[i] as GameObject;
                        if(obj != null)
                        {
                            placedtilenames.Add(obj.name);
                        }
                        else
                        {
                            placedtilenames.Add("--NULL--");
                        }
                    }
                    i = 0;
                    writer.Write<string>(placedtilenames);

                    // Players is copied into a plain list because inside the next loop the proxy
                    // is repointed at each player's own lists.
                    SetUpArrayListProxyPointer(gamemanager, "Players");
					System.Collections.Generic.List<GameObject> players = new System.Collections.Generic.List<GameObject>();
					for(; j < proxy.arrayList.Count; j++)
					{
						players.Add(proxy.arrayList[j] as GameObject);
					}
					j = 0;

					// Runs NumberOfPlayers times and indexes players directly, so the Players list
					// needs at least that many entries. For each player it writes PlayerData, the
					// stone name and transform, a path flag and position, tile names and passed
					// nodes, in that order.
					for(; i < NumberOfPlayers.Value; i++)
					{
						GameObject obj = players[i];
						PlayerData pdata = obj.GetComponent<PlayerData>();
                        writer.Write<PlayerData>(pdata);
						writer.Write<string>(pdata.PlayerStone.name);
						writer.Write<Transform>(pdata.PlayerStone.transform);

						// A flag and a float are written every time, even when there is no path,
						// so each player record has the same layout. The 0 is a filler when the
						// flag is false.
						if(pdata.PlayerPath != null)
						{
							writer.Write<bool>(true);
							writer.Write<float>(pdata.PlayerPath.GetComponent<vSplinePos>().vPos);
						}
						else
						{
							writer.Write<bool>(false);
							writer.Write<float>(0f);
						}

                        // Uses the same "--NULL--" marker as the global lists; LoadGame turns it
                        // back into a null slot.
                        SetUpArrayListProxyPointer(obj, "Tiles");
                        System.Collections.Generic.List<string> playertilenames = new System.Collections.Generic.List<string>();
						for(; j < proxy.arrayList.Count; j++)
						{
							GameObject gobj = proxy.arrayList[j] as GameObject;
                            if(gobj != null)
                            {
                                playertilenames.Add(gobj.name);
                            }
                            else
                            {
                                playertilenames.Add("--NULL--");
                            }
						}
						j = 0;
                        writer.Write<string>(playertilenames);

						SetUpArrayListProxyPointer(obj, "Passed Nodes");
						System.Collections.Generic.List<string> passednodenames = new System.Collections.Generic.List<string>();
						for(; j < proxy.arrayList.Count; j++)
						{
							// The as cast turns any entry that is not a string into null.
							passednodenames.Add(proxy.arrayList[j] as string);
						}
						j = 0;
                        writer.Write<string>(passednodenames);
					}
                    i = 0;


                    // The split lists come from the save manager and close the file.
                    SetUpArrayListProxyPointer(SaveManager.Value, "Split Splines");
                    System.Collections.Generic.List<string> splineNames = new System.Collections.Generic.List<string>();
					for(; i < proxy.arrayList.Count; i++)
					{
						string obj = proxy.arrayList[i] as string;
						splineNames.Add(obj);
					}
                    i = 0;
                    writer.Write<string>(splineNames);

                    SetUpArrayListProxyPointer(SaveManager.Value, "Split Points");
					System.Collections.Generic.List<float> splitPoints = new System.Collections.Generic.List<float>();
					for(; i < proxy.arrayList.Count; i++)
					{
						// This is a direct unboxing cast, so every entry must be a boxed float.
						// Any other value throws, and control moves to the catch block.
						float obj = (float)proxy.arrayList[i];
						splitPoints.Add(obj);
					}
                    i = 0;
                    writer.Write<float>(splitPoints);
                    writer.Save(false);
                }
                // Reached only when every write succeeded.
                Finish();
            }
            catch(System.Exception e)
            {
                // Failure only fires ifError when it is set; otherwise the message is logged.
                // Finish is not called in either case.
                if(ifError != null)
                {
					Fsm.Event(ifError);
                }
                else
                {
                    LogError(e.Message);
                }
            }
        }
    }

    /// <summary>
    /// Restores a match written by SaveGame. It reads each value in the exact order SaveGame wrote
    /// it and rebuilds lists, players and splines by looking up child objects by name.
    /// </summary>
    [ActionCategory("Tordevik")]
    public class LoadGame : ArrayListActions
    {
		[ActionSection("Globals")]

		[RequiredField]
		public FsmString GameMode;
		[RequiredField]
		public FsmString WinCondition;
		[RequiredField]
		public FsmInt NumberOfPlayers;

		[ActionSection("Game Objects")]

		[RequiredField]
		public FsmGameObject GameManager;
		[RequiredField]
		public FsmGameObject TileDealer;
		[RequiredField]
		public FsmGameObject DeckFront;
		[RequiredField]
		public FsmGameObject DeckBack;
		/// <summary>
		/// Parent whose children are looked up by the saved tile names.
		/// </summary>
		[RequiredField]
		public FsmGameObject Tiles;
		/// <summary>
		/// Parent whose children are looked up by the saved stone names.
		/// </summary>
		[RequiredField]
		public FsmGameObject Stones;
		/// <summary>
		/// Spare player objects. The last child is taken for each player being restored.
		/// </summary>
		[RequiredField]
		public FsmGameObject PlayerPool;
		/// <summary>
		/// Spare spline objects, taken from the end as players with a saved path need them.
		/// </summary>
		[RequiredField]
		public FsmGameObject vSplinePool;
        /// <summary>
        /// Receives the Start Positions and Start Angles entries and the split lists.
        /// </summary>
        [RequiredField]
        public FsmGameObject SaveManager;

		[Tooltip("This event is called if an error occurs.")]
		public FsmEvent ifError;

		[ActionSection("Easy Save Parameters")]

		[RequiredField]
		[Tooltip("The name or absolute path of the file where our data will be stored. If the file doesn't exist, it will be created.")]
		public FsmString filename = "defaultFile.txt";
		[Tooltip("Whether to encrypt the data or not. If set to true, you must set an encryption password.")]
		public FsmBool encrypt = ES2GlobalSettings.defaultEncrypt;
		[Tooltip("The password to use for encryption if it is enabled.")]
		public FsmString encryptionPassword = ES2GlobalSettings.defaultEncryptionPassword;

		public override void Reset()
		{
			GameMode = null;
			WinCondition = null;
			NumberOfPlayers = null;

			GameManager = null;
			TileDealer = null;
			DeckFront = null;
			DeckBack = null;
			Tiles = null;
			Stones = null;
			PlayerPool = null;
			vSplinePool = null;
			SaveManager = null;

			filename.Value = "defaultFile.txt";
			encrypt.Value = ES2GlobalSettings.defaultEncrypt;
			encryptionPassword.Value = ES2GlobalSettings.defaultEncryptionPassword;
		}

		public override void OnEnter()
		{
			try
			{
                // A missing file is not treated as an error. The action just finishes and changes
                // nothing.
                if(!ES2.Exists(filename.Value))
                {
                    Finish();
                    return;
                }

				ES2Settings settings = new ES2Settings(filename.Value);
				settings.encrypt = encrypt.Value;
				settings.encryptionPassword = encryptionPassword.Value;

				using(ES2Reader reader = ES2Reader.Create(filename.Value, settings))
				{
					int i = 0;
					int j = 0;

                    GameMode.Value = reader.Read<string>();
                    WinCondition.Value = reader.Read<string>();
                    NumberOfPlayers.Value = reader.Read<int>();

					GameObject tiledealer = TileDealer.Value;
					PlayMakerFSM dealerfsm = ActionHelpers.GetGameObjectFsm(tiledealer, "Tile Dealer");
					// The saved current-player name is held until the player objects are named
					// further below.
					string playername = reader.Read<string>();
					dealerfsm.FsmVariables.GetFsmInt("Next Tile Index").Value = reader.Read<int>();
					dealerfsm.FsmVariables.GetFsmInt("Players Left").Value = reader.Read<int>();
					dealerfsm.FsmVariables.GetFsmInt("Dead Player Count").Value = reader.Read<int>();
		
					GameObject gamemanager = GameManager.Value;
					PlayMakerFSM gamefsm = ActionHelpers.GetGameObjectFsm(gamemanager, "Game Manager");
					gamefsm.FsmVariables.GetFsmInt("Player Count").Value = reader.Read<int>();
					gamefsm.FsmVariables.GetFsmInt("Dead Player Count").Value = reader.Read<int>();

					// These reads fill the existing deck transforms in place.
					reader.Read<Transform>(DeckFront.Value.transform);
					reader.Read<Transform>(DeckBack.Value.transform);

					SetUpArrayListProxyPointer(gamemanager, "Tiles");
					System.Collections.Generic.List<string> tilenames = reader.ReadList<string>();
					// Tiles is cleared, then refilled from the saved names. Find must succeed for
					// each name; a null result makes the cast's .gameObject throw, which the catch
					// block handles.
					proxy.arrayList.Clear();
					for(; i < tilenames.Count; i++)
					{
						proxy.arrayList.Add((Tiles.Value.transform.Find(tilenames[i]) as Transform).gameObject);
					}

					i = 0;
					// One transform is read per entry, in the same order as the names.
					for(; i < proxy.arrayList.Count; i++)
					{
						GameObject obj = proxy.arrayList[i] as GameObject;
						reader.Read<Transform>(obj.transform);
					}
					i = 0;

					SetUpArrayListProxyPointer(gamemanager, "Placed Tiles");
					System.Collections.Generic.List<string> placedtiles = reader.ReadList<string>();
					// Entries are appended to whatever Placed Tiles already holds.
					for(; i < placedtiles.Count; i++)
					{
						proxy.arrayList.Add((Tiles.Value.transform.Find(placedtiles[i]) as Transform).gameObject);
					}
					i = 0;

					// "Players" and "Virtual Splines" are child transforms of the game manager.
					// They receive the reparented players and splines.
					Transform playerTrans = (GameManager.Value.transform.Find("Players") as Transform);
					Transform splineTrans = (GameManager.Value.transform.Find("Virtual Splines") as Transform);

					SetUpArrayListProxyPointer(gamemanager, "Players");
					Transform Pool = PlayerPool.Value.transform;
					Transform vSplines = vSplinePool.Value.transform;
					// Takes the pool's last child each time, and SetParent moves it out of the
					// pool, so the next pass gets a different child. Example: with 4 pooled
					// players and NumberOfPlayers 2, child 3 becomes "Player 1" and child 2
					// becomes "Player 2".
					for(; i < NumberOfPlayers.Value; i++)
					{
						Transform playerChild = Pool.GetChild(Pool.childCount - 1);
						playerChild.SetParent(playerTrans);
						playerChild.gameObject.name = "Player " + (i+1);

						// Current Player is restored only if the saved name equals one of the
						// "Player N" names assigned here.
						if(playerChild.gameObject.name == playername)
						{
							dealerfsm.FsmVariables.GetFsmGameObject("Current Player").Value = playerChild.gameObject;
						}

						proxy.arrayList.Add(playerChild.gameObject);
					}
					i = 0;

					// A second pass reads each player's record in SaveGame's per-player order. It
					// finds each player by the name just assigned.
					for(; i < NumberOfPlayers.Value; i++)
					{
						GameObject obj = playerTrans.Find("Player " + (i+1)).gameObject;
						PlayerData pdata = obj.GetComponent<PlayerData>();
						reader.Read<PlayerData>(pdata);
						string stonename = reader.Read<string>();
						pdata.PlayerStone = (Stones.Value.transform.Find(stonename) as Transform).gameObject;
						reader.Read<Transform>(pdata.PlayerStone.transform);
	
						// The proxy is switched twice for each player. Insert at i puts player i's
						// stone position and angles at index i, ahead of any entries already in
						// those lists.
						SetUpArrayListProxyPointer(SaveManager.Value, "Start Positions");
						proxy.arrayList.Insert(i, pdata.PlayerStone.transform.position);
						SetUpArrayListProxyPointer(SaveManager.Value, "Start Angles");
						proxy.arrayList.Insert(i, pdata.PlayerStone.transform.eulerAngles);

						// Both the flag and the float are read every time to stay aligned with the
						// file, even when no spline gets attached.
						bool flag = reader.Read<bool>();
						float point = reader.Read<float>();

						if(flag)
						{
							// A spline is taken from the end of its pool, the same way as players.
							// For i 0 it is named "Player Spline 001"; for i 9 it becomes "Player
							// Spline 0010".
							GameObject vSpline = vSplines.GetChild(vSplines.childCount-1).gameObject;
							vSpline.name = "Player Spline 00" + (i+1);
							pdata.PlayerPath = vSpline;
							vSpline.transform.SetParent(splineTrans);
							vSpline.GetComponent<vSplinePos>().vPos = point;
						}

						// A "--NULL--" entry becomes a null slot, so the player's tile positions
						// match the saved ones.
						SetUpArrayListProxyPointer(obj, "Tiles");
						System.Collections.Generic.List<string> tilenames2 = reader.ReadList<string>();
						for(; j < tilenames2.Count; j++)
						{
							string tilename = tilenames2[j];
							if(tilename != "--NULL--")
							{
								proxy.arrayList.Add((Tiles.Value.transform.Find(tilename) as Transform).gameObject);
							}
							else
							{
								proxy.arrayList.Add(null);
							}
						}
						j = 0;

                        SetUpArrayListProxyPointer(obj, "Passed Nodes");
						System.Collections.Generic.List<string> passednodenames = reader.ReadList<string>();
						for(; j < passednodenames.Count; j++)
						{
							proxy.arrayList.Add(passednodenames[j]);
						}
						j = 0;
					}
					i = 0;

                    // The split lists are appended in saved order, strings first, then floats.
                    SetUpArrayListProxyPointer(SaveManager.Value, "Split Splines");
					System.Collections.Generic.List<string> splineNames = reader.ReadList<string>();
					for(; i < splineNames.Count; i++)
					{
						string obj = splineNames[i];
						proxy.arrayList.Add(obj);
					}
					i = 0;

					SetUpArrayListProxyPointer(SaveManager.Value, "Split Points");
					System.Collections.Generic.List<float> splitPoints = reader.ReadList<float>();
					for(; i < splitPoints.Count; i++)
					{
						float obj = splitPoints[i];
						proxy.arrayList.Add(obj);
					}
					i = 0;
				}
				Finish();
			}
			catch(System.Exception e)
			{
				// The message is logged in both branches; with ifError set, the event is also
				// sent.
				if(ifError != null)
				{
                    LogError(e.Message);
					Fsm.Event(ifError);
				}
				else
				{
					LogError(e.Message);
				}
			}
		}
    }

    /// <summary>
    /// Starts a HOTween scale tween on the target and finishes at once. Completion is reported
    /// later through TweenDone.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Scale an object using HOTween.")]
    public class ScaleTween : FsmStateAction
    {
        [ActionSection("Object")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The object to move.")]
        public FsmGameObject targetObject;
        
        [ActionSection("Tween")]
        
        [Tooltip("The name of the tween, for use later.")]
        public FsmString ID;
        [Tooltip("Set the start point?")]
        public FsmBool setStart;
        [Tooltip("The starting scale.")]
        public FsmVector3 start;
        [Tooltip("The final scale.")]
        public FsmVector3 end;
        [Tooltip("The length of time the tween will last, in seconds.")]
        public FsmFloat duration;
        [Tooltip("The delay before the tween starts, in seconds.")]
        public FsmFloat delay;
        [Tooltip("Set if you want the tween to play automatically.")]
        public FsmBool autoStart;
        [Tooltip("Set if you want the tween to ease in and out using quad smoothing.")]
        public FsmBool smooth;
        [Tooltip("The type of smoothing you want to use.")]
        public Holoville.HOTween.EaseType smoothtype;
        [Tooltip("Set to True if you want a realtive tween.")]
        public FsmBool relative;

        [ActionSection("Turbo")]
 
        [UIHint(UIHint.FsmFloat)]
        [Tooltip("How much to amp the speed.")]
        public FsmFloat turboFactor;

        [ActionSection("On Completion")]
        
        [Tooltip("Set if you want the tween to be destroyed on completion.")]
        public FsmBool autoDestruct;
        [UIHint(UIHint.FsmEvent)]
        [Tooltip("Send the following event on completion.")]
        public FsmEvent sendEvent;
        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;

        /// <summary>
        /// The literal defaults convert implicitly to Fsm wrappers: a 5-second quad ease-in-out
        /// that plays at once and kills itself on completion.
        /// </summary>
        public override void Reset()
        {
            targetObject = null;
            
            ID = null;
			start = null;
            end = null;
            setStart = false;
            duration = 5f;
            delay = 0f;
            autoStart = true;
            autoDestruct = true;
            smooth = true;
            smoothtype = Holoville.HOTween.EaseType.EaseInOutQuad;
            sendEvent = null;
            eventTarget = null;
            relative = false;
            turboFactor = 1;
        }

        public override void OnEnter()
        {
            Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
            parms.Id(ID.Value);
            // setStart only applies to absolute tweens. In relative mode the current scale is kept
            // and end is treated as an offset from it.
            if(!relative.Value)
            {
                if(setStart.Value)
                {
                    targetObject.Value.transform.localScale = start.Value;
                }
            }
            parms.Prop("localScale", end.Value, relative.Value);
            parms.Delay(delay.Value / turboFactor.Value);
            if (!autoStart.Value)
            {
                // A paused tween waits until it is played.
                parms.Pause(true);
            }
            parms.AutoKill(autoDestruct.Value);
            if (smooth.Value)
            {
                parms.Ease(smoothtype);
            }
            parms.OnComplete(TweenDone);
            Holoville.HOTween.HOTween.To(targetObject.Value.transform, duration.Value / turboFactor.Value, parms);
            // Finish runs right away, so the state does not wait for the tween; TweenDone sends
            // the event later.
            Finish();
        }

        /// <summary>
        /// HOTween completion callback. It fires sendEvent at eventTarget.
        /// </summary>
        public void TweenDone()
        {
            Fsm.Event(eventTarget, sendEvent);
        }
    }

    /// <summary>
    /// Saves a screenshot under the persistent data path, then opens a mailto link. Both the body
    /// and the attachment parameter of the link carry that file's escaped path.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Opens an e-mail with a screenshot.")]
    public class SendBug : FsmStateAction
    {
        public override void Reset()
        {
            
        }

        public override void OnEnter()
        {
            Application.CaptureScreenshot(Application.persistentDataPath + "/TsuroBug.png");
            Application.OpenURL("mailto:bugreports@mail.example?subject=Bug&Body=" + System.Uri.EscapeDataString(Application.persistentDataPath + "/TsuroBug.png") + "&Attachment=" + System.Uri.EscapeDataString(Application.persistentDataPath + "/TsuroBug.png"));
            Finish();
        }
    }   

    /// <summary>
    /// Stores the negation of boolValue in boolVariable; for example, true gives false. It does
    /// this once, or every frame.
    /// </summary>
    [ActionCategory(ActionCategory.Variable)]
    [Tooltip("Sets the value of a Bool Variable.")]
    public class SetBoolOpposite : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmBool boolVariable;
        [RequiredField]
        public FsmBool boolValue;
        /// <summary>
        /// When true, the action stays active and OnUpdate rewrites the negation each frame, so it
        /// follows later changes to boolValue.
        /// </summary>
        public bool everyFrame;

        public override void Reset()
        {
            boolVariable = null;
            boolValue = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            boolVariable.Value = !boolValue.Value;

            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            boolVariable.Value = !boolValue.Value;
        }

    }

    /// <summary>
    /// Copies framerate into Application.targetFrameRate; the default is 30.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Sets the framerate cap.")]
    public class SetFramerate : FsmStateAction
    {
        [UIHint(UIHint.FsmInt)]
        [Tooltip("The desired framerate.")]
        public FsmInt framerate;

        public override void Reset()
        {
            framerate = 30;
        }

        public override void OnEnter()
        {
            Application.targetFrameRate = framerate.Value;
            Finish();
        }
    }

    /// <summary>
    /// Copies timestep into Time.fixedDeltaTime. The default of 1/30 is about 0.0333 seconds, or 30
    /// physics steps per second.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Sets the fixed timestep.")]
    public class SetTimestep : FsmStateAction
    {
        [UIHint(UIHint.FsmFloat)]
        [Tooltip("The desired timestep.")]
        public FsmFloat timestep;

        public override void Reset()
        {
            timestep = 1f/30f;
        }

        public override void OnEnter()
        {
            Time.fixedDeltaTime = timestep.Value;
            Finish();
        }
    }

    /// <summary>
    /// Writes bias to the texture's mipMapBias. Negative values choose sharper mip levels and
    /// positive values blurrier ones.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Sets the MipMap Bias of a texture.")]
    public class SetMipMapBias : FsmStateAction
    {
        [UIHint(UIHint.FsmTexture)]
        [Tooltip("The object to move.")]
        public FsmTexture texture;

        [Tooltip("The value to set to.")]
        public FsmFloat bias;

        public override void Reset()
        {
            texture = null;
            bias = 0f;
        }

        public override void OnEnter()
        {
            texture.Value.mipMapBias = bias.Value;
            Finish();
        }
    }   

    /// <summary>
    /// Writes AI into the PlayerData component of playerObject, which must have that component.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Set a player's AI.")]
    public class SetPlayerAI : FsmStateAction
    {
        [ActionSection("Data")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The object to set the AI - MUST BE A PLAYER!")]
        public FsmGameObject playerObject;
        [Tooltip("The AI level to set it to.")]
        public Tordevik.Tsuro.AIType AI;

        public override void Reset()
        {
            playerObject = null;
            AI = Tordevik.Tsuro.AIType.None;
        }

        public override void OnEnter()
        {
            playerObject.Value.GetComponent<PlayerData>().AI = AI;
            Finish();
        }
    }  

    /// <summary>
    /// qualityIndex selects one of the project's quality levels. applyExpensive is passed through
    /// so that costly changes such as antialiasing are applied too.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Sets the graphics quality.")]
    public class SetQuality : FsmStateAction
    {
        [UIHint(UIHint.FsmInt)]
        [Tooltip("The desired quality level.")]
        public FsmInt qualityIndex;

        [UIHint(UIHint.FsmBool)]
        [Tooltip("Apply expensive changes (e.g. Antialiasing).")]
        public FsmBool applyExpensive;

        public override void Reset()
        {
            qualityIndex = 0;
            applyExpensive = false;
        }

        public override void OnEnter()
        {
            QualitySettings.SetQualityLevel(qualityIndex.Value, applyExpensive.Value);
            Finish();
        }
    }  

    /// <summary>
    /// Stores the current quality level index in qualityIndex.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Gets the graphics quality.")]
    public class GetQuality : FsmStateAction
    {
        [UIHint(UIHint.FsmInt)]
        [Tooltip("The variable in whch to store the quality index.")]
        public FsmInt qualityIndex;

        public override void Reset()
        {
            qualityIndex = 0;
        }

        public override void OnEnter()
        {
            qualityIndex.Value = QualitySettings.GetQualityLevel();
            Finish();
        }
    }  

	/// <summary>
	/// Points the targetTexture variable at the same texture object as sourceTexture.
	/// </summary>
	[ActionCategory("Tordevik")]
	[Tooltip("Sets a texture.")]
	public class SetTexture : FsmStateAction
	{
		[Tooltip("The texture to copy.")]
		public FsmTexture sourceTexture;
		[Tooltip("The new clone.")]
		public FsmTexture targetTexture;
		public override void Reset()
		{
			sourceTexture = null;
			targetTexture = null;
		}

		public override void OnEnter()
		{
			targetTexture.Value = sourceTexture.Value;
			Finish();
		}
	}

	/// <summary>
	/// Sets the trail colour. Only when the trail's parent is named "Stone - Black" does it also
	/// choose a material: dark when the colour equals Color.black, light otherwise.
	/// </summary>
	[ActionCategory("Tordevik")]
	public class SetTrailColour : FsmStateAction
	{
		public FsmGameObject theTrail;
		public FsmColor theColour;

		public FsmMaterial lightMaterial;
		public FsmMaterial darkMaterial;

		public override void Reset()
		{
			theTrail = null;
			theColour = null;
			lightMaterial = null;
			darkMaterial = null;
		}

		public override void OnEnter()
		{
			TimedTrailRenderer ttr = theTrail.Value.GetComponent<TimedTrailRenderer>();
			ttr.trailColor = theColour.Value;

			if(theTrail.Value.transform.parent.gameObject.name == "Stone - Black")
			{
				// When ttr.o is set, it gets the same material as the trail.
				GameObject other = ttr.o;
				if(theColour.Value == Color.black)
				{
					ttr.material = darkMaterial.Value;
                    if(other != null)
                        other.GetComponent<Renderer>().material = darkMaterial.Value;
				}
				else
				{
					ttr.material = lightMaterial.Value;
					if(other != null)
                        other.GetComponent<Renderer>().material = lightMaterial.Value;
				}
			}

			Finish();
		}
	}

	/// <summary>
	/// Colours a particle trail and picks the dark material for Color.black and the light one
	/// otherwise, without any parent-name check.
	/// </summary>
	[ActionCategory("Tordevik")]
	public class SetTrailFXColour : FsmStateAction
	{
		public FsmGameObject theTrailFX;
		public FsmColor theColour;

		public FsmMaterial lightMaterial;
		public FsmMaterial darkMaterial;

		public override void Reset()
		{
			theTrailFX = null;
			theColour = null;
			lightMaterial = null;
			darkMaterial = null;
		}

		public override void OnEnter()
		{
			ParticleSystem theTrail = theTrailFX.Value.GetComponent<ParticleSystem>();
			ParticleSystemRenderer theTrailRend = theTrailFX.Value.GetComponent<ParticleSystemRenderer>();

			// MainModule is a struct, but its setters write through to the particle system, so
			// assigning startColor on this copy takes effect.
			ParticleSystem.MainModule theTrailMain = theTrail.main;
			theTrailMain.startColor = new ParticleSystem.MinMaxGradient(theColour.Value);

			if(theColour.Value == Color.black)
			{
				theTrailRend.material = darkMaterial.Value;
			}
			else
			{
				theTrailRend.material = lightMaterial.Value;
			}

			Finish();
		}
	}

	/// <summary>
	/// Switches shadow casting fully On or Off on the object's MeshRenderer, based on shadows.
	/// </summary>
	[ActionCategory("Tordevik")]
	[Tooltip("Turn a shadows on or off.")]
	public class ShadowControl : FsmStateAction
	{
		[Tooltip("The Object.")]
		[CheckForComponent(typeof(MeshRenderer))]
		public FsmGameObject gameObject;
		[UIHint(UIHint.FsmBool)]
		[Tooltip("To cast or not to cast.")]
		public FsmBool shadows;

		public override void Reset()
		{
			gameObject = null;
			shadows = null;
		}

		public override void OnEnter()
		{
			if(shadows.Value)
			{
				gameObject.Value.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			}
			else
			{
				gameObject.Value.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}

			Finish();
		}
	}
}
