/*
 * Fills in the end-of-game panel for one player as a PlayMaker action. OnEnter points the
 * inherited proxy at the Game Manager's player list, and only if that works does UpdateText run
 * once before the action finishes. UpdateText takes the first list entry as the leader and counts
 * how many later entries match the leader's result under the chosen win condition. It then finds
 * the panel's labels and images by child name, and switches on the game mode to show or hide them
 * and to write localized text. That text carries bracketed colour tags, and ColorToHex turns
 * player colours into the hex used inside those tags.
 */
using UnityEngine;
using System;
using System.Text;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Updates the text on the Game End panel.
	/// </summary>

	[ActionCategory("Tordevik")]
	[Tooltip("Updates the text on the Game End panel.")]
	public class UpdateGameEndText : ArrayListActions
	{
		[UIHint(UIHint.FsmGameObject)]
		[RequiredField]
		[Tooltip("The player to update the info for.")]
		[ActionSection("Required Data")]
		public FsmGameObject playerObject;

		[UIHint(UIHint.FsmGameObject)]
		[RequiredField]
		[Tooltip("The panel to be updated.")]
		public FsmGameObject panelObject;

		[UIHint(UIHint.FsmString)]
		[RequiredField]
		[Tooltip("The current game mode.")]
		public FsmString gameMode;

		[RequiredField]
		[Tooltip("The current win condition.")]
		public FsmString winCondition;
		
		[RequiredField]
		[Tooltip("The Game Manager.")]
		[CheckForComponent(typeof(PlayMakerArrayListProxy))]
		public FsmOwnerDefault gameObject;
		
		/// <summary>
		/// Name of the list on the Game Manager's PlayMakerArrayListProxy. Its entries are read as
		/// player GameObjects, and the first one is treated as the leader.
		/// </summary>
		[Tooltip("The array list with the players in it.")]
		public FsmString reference;

		/// <summary>
		/// Clears all six inputs back to null.
		/// </summary>
		public override void Reset()
		{
			playerObject = null;
			panelObject = null;
			gameMode = null;
			winCondition = null;
			gameObject = null;
			reference = null;
		}

		public override void OnEnter()
		{
			// SetUpArrayListProxyPointer fills the inherited proxy that UpdateText reads. The text
			// is only changed when that call returns true, while Finish runs in both cases so the
			// action always ends.
			if(SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(gameObject),reference.Value))
			{
				UpdateText ();
			}

			Finish();
		}

		/// <summary>
		/// Runs only after proxy has been set. It reads every field and writes straight into the
		/// panel's labels and sprites, returning nothing.
		/// </summary>
		public void UpdateText()
		{
			// Panel parts are looked up further down, and each stays null if the panel has no
			// child with the matching name.
			GameObject message = null;
			GameObject title = null;
			GameObject multi = null;
			GameObject icon = null;
			GameObject background = null;
			GameObject photo = null;
			GameObject smart = null;
			string photoName = null;

			// This player's stats feed the Single Player and Multiplayer texts, while Online and
			// Native TBM mostly show the leader's.
			PlayerData thisPlayerData = playerObject.Value.GetComponent<PlayerData>();

			Color thisColor = thisPlayerData.PlayerCol;
			// Blends halfway from white toward the player colour. For example, pure red (1,0,0)
			// gives (1,0.5,0.5), which Multiplayer uses as the icon background.
			Color backgroundColor = Color.Lerp(Color.white,thisColor,0.5f);
			// tieNum counts the leader itself, so 1 means no tie. It only grows in the three
			// multiplayer-style modes, so Single Player always keeps 1.
			int tieNum = 1;
			int n = 0;
			int playerCount = proxy.arrayList.Count;

			// The list must hold at least one player. Both tie counting and the tie listing
			// further down assume tied players sit directly after this first entry.
			GameObject initialPlayer = proxy.arrayList[0] as GameObject;
			PlayerData leaderPlayerData = initialPlayer.GetComponent<PlayerData>();
			string leaderName = leaderPlayerData.PlayerName;
			// Line breaks in the name become spaces so it stays on one line in the title and
			// message.
			leaderName = leaderName.Replace("\n"," ").Replace("\r"," ");
			Color leaderColor = leaderPlayerData.PlayerCol;
			Color leaderBackgroundColor = Color.Lerp(Color.white,leaderColor,0.5f);
			int leaderLoops = leaderPlayerData.Loops;
			GameObject leaderPlayerPath = leaderPlayerData.PlayerPath;
			float leaderLength = 0;

			// A leader without a path keeps length 0; otherwise the length is read from the Length
			// float on the path's FSM.
			if(leaderPlayerPath)
			{
				leaderLength = leaderPlayerPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value;
			}

			// Read once here, then the Last checks further down use it to choose the Stale and
			// Kamikaze texts.
			bool leaderAlive = leaderPlayerData.Alive;

			GameObject checkerPlayer = null;
			GameObject checkerPlayer2 = null;

			// Tie counting applies only to these modes, and compares every entry after the first
			// with the leader.
			if(gameMode.Value == "Multiplayer" || gameMode.Value == "Online" || gameMode.Value == "Native TBM")
			{
				switch (winCondition.Value)
				{
					// Counts the other players still alive. If only the leader is alive, tieNum
					// stays 1.
					case "Last":
						for(n = 1;n < playerCount;n++)
						{
							checkerPlayer = proxy.arrayList[n] as GameObject;
							if(checkerPlayer.GetComponent<PlayerData>().Alive)
							{
								tieNum += 1;
							}
						}
					break;

					case "Longest":
						for(n = 1;n < playerCount;n++)
						{
							checkerPlayer2 = proxy.arrayList[n] as GameObject;
							// Lengths are rounded to whole units before they are compared, the
							// same way they are displayed. For example, 11.6 and 12.4 both become
							// 12 and count as a tie. A player with no path has length 0, as the leader has.
							GameObject checkerPath = checkerPlayer2.GetComponent<PlayerData>().PlayerPath;
							float checkerLength = checkerPath ? checkerPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value : 0;
							if(Math.Round(checkerLength,0) == Math.Round(leaderLength,0))
							{
								tieNum += 1;
							}
						}
					break;

					// Exact match on loop count. For example, a leader with 4 loops and others
					// with 4, 3 and 4 gives tieNum 3.
					case "Most":
						for(n = 1;n < playerCount;n++)
						{
							checkerPlayer = proxy.arrayList[n] as GameObject;
							if(checkerPlayer.GetComponent<PlayerData>().Loops == leaderPlayerData.Loops)
							{
								tieNum += 1;
							}
						}
					break;
				}
			}

			// Establish the label names

			Transform children = panelObject.Value.transform;
			Transform child = null;
			string childName = String.Empty;

			// Names must match exactly, and if two children share a name the later one wins. icon,
			// title, message, multi and photo are used without null checks in every mode, and
			// Smart Pic is used in Online and Native TBM, so the panel must contain them.
			for(n = 0;n < children.childCount;n++)
			{
				child = children.GetChild(n);
				childName = child.name;

				if(childName == "Label - Message")
				{
					message = child.gameObject;
				}

				if(childName == "Label - Title")
				{
					title = child.gameObject;
				}

				if(childName == "Label - Multiplayer")
				{
					multi = child.gameObject;
				}
				
				if(childName == "Player Icon")
				{
					icon = child.gameObject;
				}

				if(childName == "Player Photo")
				{
					photo = child.gameObject;
				}

				if(childName == "Smart Pic")
				{
					smart = child.gameObject;
				}
			}

			// Grab the background sprite

			children = icon.transform;

			// Only direct children of the icon are searched. The background is used in every mode
			// except Single Player.
			for(n = 0;n < children.childCount;n++)
			{
				child = children.GetChild(n);
				childName = child.name;
				
				if(childName == "Background")
				{
					background = child.gameObject;
				}
			}

			int pTiles = thisPlayerData.Tiles;
			int pLoops = thisPlayerData.Loops;
			GameObject pPath = thisPlayerData.PlayerPath;
			float pLength = 0;
			
			if(pPath)
			{
				pLength = pPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value;
			}

			string pName = thisPlayerData.PlayerName;
			
			// The plural key is the default and the singular key is used only for exactly 1, so 0
			// tiles uses the plural form.
			string tileString = ScriptLocalization.Get("GO2");
			
			if(pTiles == 1)
			{
				tileString = ScriptLocalization.Get("GO2s");
			}
			
			string loopString = ScriptLocalization.Get("GO6");
			
			if(pLoops == 1)
			{
				loopString = ScriptLocalization.Get("GO6s");
			}

			// The builder starts with this colour tag, so the first title text inherits it. Later
			// resets add it back where needed, and each [-] closes one tag.
			StringBuilder outputString = new StringBuilder("[666666]");

			bool isLeader = false;
			
			// Each case decides which panel parts are visible and writes the title and body texts.
			// An unknown mode leaves the panel unchanged.
			switch(gameMode.Value)
			{
				case "Single Player":
					
					icon.SetActive (false);
					photo.SetActive (false);
					multi.SetActive (false);
					message.SetActive (true);
					
					string salutationString = String.Empty;
					
					// Cascade of ifs where the last passing threshold wins. 0 tiles leaves the
					// salutation empty, 1 gives Sal1, 2 or 3 give Sal2, 12 passes >10 but not >15
					// and gets Sal5, and anything above 35 gets Sal10.
					if (pTiles > 0) {
						salutationString = ScriptLocalization.Get ("Sal1");
					}
					if (pTiles > 1) {
						salutationString = ScriptLocalization.Get ("Sal2");
					}
					if (pTiles > 3) {
						salutationString = ScriptLocalization.Get ("Sal3");
					}
					if (pTiles > 6) {
						salutationString = ScriptLocalization.Get ("Sal4");
					}
					if (pTiles > 10) {
						salutationString = ScriptLocalization.Get ("Sal5");
					}
					if (pTiles > 15) {
						salutationString = ScriptLocalization.Get ("Sal6");
					}
					if (pTiles > 20) {
						salutationString = ScriptLocalization.Get ("Sal7");
					}
					if (pTiles > 25) {
						salutationString = ScriptLocalization.Get ("Sal8");
					}
					if (pTiles > 30) {
						salutationString = ScriptLocalization.Get ("Sal9");
					}
					if (pTiles > 35) {
						salutationString = ScriptLocalization.Get ("Sal10");
					}

					outputString.Append(salutationString);
					title.GetComponent<UILabel>().text = outputString.ToString();
					// Setting Length and then Capacity to zero empties the builder for reuse.
					// Capacity is set second because it may not drop below the current length.
					outputString.Length = 0;
					outputString.Capacity = 0;
					outputString.Append("[666666]");
					outputString.Append(ScriptLocalization.Get ("GO1"));
					// Each number sits inside its own colour tag closed by [-]. For example, 5
					// tiles gives the GO1 text, the tag, 5, a space, the plural tile text and [-],
					// followed by a comma and a line break.
					outputString.Append(" [0082b3]");
					outputString.Append(pTiles);
					outputString.Append(" ");
					outputString.Append(tileString);
					outputString.Append("[-],\n");
					outputString.Append(ScriptLocalization.Get ("GO3"));
					outputString.Append(" [0082b3]");
					// Math.Round rounds halves to even by default, so 12.5 shows as 12 and 13.5 as
					// 14. The resulting double is formatted with the current culture.
					outputString.Append(Math.Round(pLength,0));
					outputString.Append(" ");
					
					outputString.Append (ScriptLocalization.Get ("GO4"));
					
					outputString.Append ("[-]");
					
					// Only German gets an extra key after the closed tag; other languages end the
					// phrase with GO4.
					if(LocalizationManager.CurrentLanguage == "German")
					{
						outputString.Append (" ");
						outputString.Append (ScriptLocalization.Get ("GO4a"));
					}
					
					outputString.Append("\n");
					outputString.Append(ScriptLocalization.Get ("And"));
					outputString.Append(" ");
					outputString.Append (ScriptLocalization.Get ("GO5"));
					outputString.Append(" [0082b3]");
					outputString.Append(pLoops);
					outputString.Append(" ");
					outputString.Append(loopString);
					outputString.Append("[-].[-]");
					message.GetComponent<UILabel>().text = outputString.ToString();
				break;

				case "Multiplayer":
					// The photo sprite is looked up by the player object's name, so a sprite with
					// exactly that name must exist in the sprite's atlas.
					if(thisPlayerData.GotPicture)
					{
						icon.SetActive (false);
						photo.SetActive (true);
						photoName = playerObject.Value.name;
						photo.GetComponent<UISprite>().spriteName = photoName;
					}
					
					else
					{
						icon.SetActive (true);
						photo.SetActive (false);
					}
					multi.SetActive (true);
					message.SetActive (false);
					// Multiplayer tints with this player's own colour, whereas Online and Native
					// TBM use the leader's.
					background.GetComponent<UISprite>().color = backgroundColor;
					
					// A tie replaces the winner text. Otherwise the title names this action's
					// player in upper case, not the list's first entry.
					if(tieNum > 1)
					{
						outputString.Append(ScriptLocalization.Get ("Tie"));
						outputString.Append("[-]");
					}
					
					else
					{
						outputString.Append(pName.ToUpper());
						outputString.Append(" ");
						outputString.Append (ScriptLocalization.Get ("Wins"));
						outputString.Append("[-]");
					}
					
					// When the first entry is not alive under Last, the title is rebuilt as the
					// Stale text, discarding the tie or winner text.
					if(winCondition.Value == "Last" && gameMode.Value == "Multiplayer" && leaderAlive == false)
					{
						outputString.Length = 0;
						outputString.Capacity = 0;
						outputString.Append("[666666]");
						outputString.Append (ScriptLocalization.Get ("Stale"));
						outputString.Append("[-]");
					}
					
					title.GetComponent<UILabel>().text = outputString.ToString();
					outputString.Length = 0;
					outputString.Capacity = 0;
					
					// Only one of these three detail blocks matches. An unknown win condition
					// leaves the builder empty.
					if(winCondition.Value == "Last")
					{
						outputString.Append("[666666]");
						outputString.Append("[");
						outputString.Append(ColorToHex(thisColor));
						outputString.Append("]");
						outputString.Append(pName);
						outputString.Append("[-] ");
						outputString.Append(ScriptLocalization.Get ("Still"));
						outputString.Append("[-]");
					}
					
					if(winCondition.Value == "Longest")
					{
						outputString.Append("[666666]");
						outputString.Append("[");
						outputString.Append(ColorToHex(thisColor));
						outputString.Append("]");
						outputString.Append(pName);
						outputString.Append("[-] ");
						outputString.Append (ScriptLocalization.Get ("MPT7"));
						outputString.Append(" [");
						outputString.Append(ColorToHex(thisColor));
						outputString.Append("]");
						outputString.Append(Math.Round(pLength,0));
						outputString.Append(" ");
						
						outputString.Append (ScriptLocalization.Get ("MPT8"));
						
						outputString.Append ("[-]");
						
						if(LocalizationManager.CurrentLanguage == "German")
						{
							outputString.Append (" ");
							outputString.Append (ScriptLocalization.Get ("MPT8a"));
						}
						
						outputString.Append(".[-]");
					}
					
					if(winCondition.Value == "Most")
					{
						outputString.Append("[666666]");
						outputString.Append("[");
						outputString.Append(ColorToHex(thisColor));
						outputString.Append("]");
						outputString.Append(pName);
						outputString.Append("[-] ");
						outputString.Append (ScriptLocalization.Get ("MPT9"));
						outputString.Append(" [");
						outputString.Append(ColorToHex(thisColor));
						outputString.Append("]");
						outputString.Append(pLoops);
						outputString.Append(" ");
						outputString.Append(loopString);
						outputString.Append("[-]");
						
						if(LocalizationManager.CurrentLanguage == "German")
						{
							outputString.Append (" ");
							outputString.Append (ScriptLocalization.Get ("MPT9a"));
						}
						
						outputString.Append(".[-]");
					}
					
					// On a tie, the message label replaces the icon and detail, listing the first
					// tieNum entries of the list.
					if(tieNum > 1)
					{
						icon.SetActive (false);
						photo.SetActive (false);
						multi.SetActive (false);
						message.SetActive (true);
						n = 0;
						outputString.Length = 0;
						outputString.Capacity = 0;
						
						// For tieNum 3 the names come out as A, B, the Und text and C, then a new
						// line and the Joint text. For tieNum 2 the result is A, the Und text and
						// B.
						for(n = 0;n < tieNum;n++)
						{
							checkerPlayer = proxy.arrayList[n] as GameObject;
							PlayerData checkerPlayerData = checkerPlayer.GetComponent<PlayerData>();
							pName = checkerPlayerData.PlayerName;
							thisColor = checkerPlayerData.PlayerCol;
							outputString.Append("[666666][");
							outputString.Append(ColorToHex(thisColor));
							outputString.Append("]");
							outputString.Append(pName);
							outputString.Append("[-]");
							
							if(n < tieNum - 2)
							{
								outputString.Append(", ");
							}
							
							if(n == tieNum - 2)
							{
								outputString.Append (" ");
								outputString.Append (ScriptLocalization.Get ("Und"));
								outputString.Append (" ");
							}
							
							if(n == tieNum - 1)
							{
								outputString.Append ("\n");
								outputString.Append (ScriptLocalization.Get ("Joint"));
								outputString.Append ("[-]");
							}
						}
						message.GetComponent<UILabel>().text = outputString.ToString();
					}
					
					// Checked after the tie block, so a dead leader under Last overrides any tie
					// message.
					if(winCondition.Value == "Last" && gameMode.Value == "Multiplayer" && leaderAlive == false)
					{
						icon.SetActive (false);
						photo.SetActive (false);
						multi.SetActive (false);
						message.SetActive (true);
						outputString.Length = 0;
						outputString.Capacity = 0;
						outputString.Append("[666666]");
						outputString.Append (ScriptLocalization.Get ("Kamikaze"));
						outputString.Append("[-]");
						message.GetComponent<UILabel>().text = outputString.ToString();
					}
					
					// This receives whatever the builder holds last. After the tie or dead-leader
					// branches, that is the message text, written to the now hidden multi label.
					multi.GetComponent<UILabel>().text = outputString.ToString();
				break;
					
				case "Online":
					
					// GameObject reference comparison, true only when this action's player is the
					// first list entry.
					isLeader = (initialPlayer == playerObject.Value);
					icon.SetActive (true);
					photo.SetActive (false);
					multi.SetActive (true);
					message.SetActive (false);
					// Online tints with the leader's colour, and the text that follows describes
					// the leader rather than this player.
					background.GetComponent<UISprite>().color = leaderBackgroundColor;
					
					if(tieNum > 1)
					{
						outputString.Append(ScriptLocalization.Get ("Tie"));
						outputString.Append("[-]");
					}
					
					else if(isLeader == true)
					{
						outputString.Append(ScriptLocalization.Get ("Online_You_Win"));
						outputString.Append("[-]");
					}
					
					else
					{
						outputString.Append(leaderName.ToUpper());
						outputString.Append(" ");
						outputString.Append (ScriptLocalization.Get ("Wins"));
						outputString.Append("[-]");
					}
					
					// The same Stale override as Multiplayer, without the extra game-mode check.
					if(winCondition.Value == "Last" && leaderAlive == false)
					{
						outputString.Length = 0;
						outputString.Capacity = 0;
						outputString.Append("[666666]");
						outputString.Append (ScriptLocalization.Get ("Stale"));
						outputString.Append("[-]");
					}
					
					title.GetComponent<UILabel>().text = outputString.ToString();
					outputString.Length = 0;
					outputString.Capacity = 0;
					
					if(winCondition.Value == "Last")
					{
						if(isLeader == true)
						{
							// The localized template holds the placeholder XXXXXX, which is
							// replaced with the leader's colour hex. No [666666] prefix is added
							// on this path.
							outputString.Append (ScriptLocalization.Get ("Online_You_Win_Msg").Replace("XXXXXX",ColorToHex(leaderColor)));
						}

						else
						{
							outputString.Append("[666666]");
							outputString.Append("[");
							outputString.Append(ColorToHex(leaderColor));
							outputString.Append("]");
							outputString.Append(leaderName);
							outputString.Append("[-] ");
							outputString.Append(ScriptLocalization.Get ("Still"));
							outputString.Append("[-]");
						}
					}
					
					if(winCondition.Value == "Longest")
					{
						outputString.Append("[666666]");
						outputString.Append("[");
						outputString.Append(ColorToHex(leaderColor));
						outputString.Append("]");

						// The local player sees the Playa text in place of their own name.
						if(isLeader == true)
						{
							outputString.Append (ScriptLocalization.Get ("Playa"));
						}

						else
						{
							outputString.Append(leaderName);
						}

						outputString.Append("[-] ");
						outputString.Append (ScriptLocalization.Get ("MPT7"));
						outputString.Append(" [");
						outputString.Append(ColorToHex(leaderColor));
						outputString.Append("]");
						outputString.Append(Math.Round(leaderLength,0));
						outputString.Append(" ");
						
						outputString.Append (ScriptLocalization.Get ("MPT8"));
						
						outputString.Append ("[-]");
						
						if(LocalizationManager.CurrentLanguage == "German")
						{
							outputString.Append (" ");
							outputString.Append (ScriptLocalization.Get ("MPT8a"));
						}
						
						outputString.Append(".[-]");
					}
					
					if(winCondition.Value == "Most")
					{
						// loopString was chosen from this player's loops earlier. It is recomputed
						// from the leader's count because the leader's figure is what is shown.
						if(leaderLoops == 1)
						{
							loopString = ScriptLocalization.Get ("GO6s");
						}
						
						else
						{
							loopString = ScriptLocalization.Get ("GO6");
						}
						
						outputString.Append("[666666]");
						outputString.Append("[");
						outputString.Append(ColorToHex(leaderColor));
						outputString.Append("]");

						if(isLeader == true)
						{
							outputString.Append (ScriptLocalization.Get ("Playa"));
						}
						
						else
						{
							outputString.Append(leaderName);
						}

						outputString.Append("[-] ");
						outputString.Append (ScriptLocalization.Get ("MPT9"));
						outputString.Append(" [");
						outputString.Append(ColorToHex(leaderColor));
						outputString.Append("]");
						outputString.Append(leaderLoops);
						outputString.Append(" ");
						outputString.Append(loopString);
						outputString.Append("[-]");
						
						if(LocalizationManager.CurrentLanguage == "German")
						{
							outputString.Append (" ");
							outputString.Append (ScriptLocalization.Get ("MPT9a"));
						}
						
						outputString.Append(".[-]");
					}
					
					if(tieNum > 1)
					{
						icon.SetActive (false);
						photo.SetActive (false);
						multi.SetActive (false);
						// Unlike Multiplayer, the Smart Pic child is also hidden here.
						smart.SetActive (false);
						message.SetActive (true);
						n = 0;
						outputString.Length = 0;
						outputString.Capacity = 0;
						
						for(n = 0;n < tieNum;n++)
						{
							checkerPlayer = proxy.arrayList[n] as GameObject;
							PlayerData checkerPlayerData = checkerPlayer.GetComponent<PlayerData>();
							
							// The local player is shown as the Playa text, lower-cased when it is
							// not the first name in the list.
							if(checkerPlayer == playerObject.Value)
							{
								pName = ScriptLocalization.Get ("Playa");
								
								if(n > 0)
								{
									pName = pName.ToLower();
								}
							}
							
							else
							{
								pName = checkerPlayerData.PlayerName;
							}
							
							thisColor = checkerPlayerData.PlayerCol;
							outputString.Append("[666666][");
							outputString.Append(ColorToHex(thisColor));
							outputString.Append("]");
							outputString.Append(pName);
							outputString.Append("[-]");
							
							if(n < tieNum - 2)
							{
								outputString.Append(", ");
							}
							
							if(n == tieNum - 2)
							{
								outputString.Append (" ");
								outputString.Append (ScriptLocalization.Get ("Und"));
								outputString.Append (" ");
							}
							
							if(n == tieNum - 1)
							{
								outputString.Append ("\n");
								outputString.Append (ScriptLocalization.Get ("Joint"));
								outputString.Append ("[-]");
							}
						}
						message.GetComponent<UILabel>().text = outputString.ToString();
					}
					
					if(winCondition.Value == "Last" && leaderAlive == false)
					{
						icon.SetActive (false);
						photo.SetActive (false);
						smart.SetActive (false);
						multi.SetActive (false);
						message.SetActive (true);
						outputString.Length = 0;
						outputString.Capacity = 0;
						outputString.Append("[666666]");
						outputString.Append (ScriptLocalization.Get ("Kamikaze"));
						outputString.Append("[-]");
						message.GetComponent<UILabel>().text = outputString.ToString();
					}
					
					multi.GetComponent<UILabel>().text = outputString.ToString();
					break;
				
				// Repeats the Online branch step for step, so an edit to one is not picked up by
				// the other.
				case "Native TBM":
					
					isLeader = (initialPlayer == playerObject.Value);
					icon.SetActive (true);
					photo.SetActive (false);
					multi.SetActive (true);
					message.SetActive (false);
					background.GetComponent<UISprite>().color = leaderBackgroundColor;
					
					if(tieNum > 1)
					{
						outputString.Append(ScriptLocalization.Get ("Tie"));
						outputString.Append("[-]");
					}
					
					else if(isLeader == true)
					{
						outputString.Append(ScriptLocalization.Get ("Online_You_Win"));
						outputString.Append("[-]");
					}
					
					else
					{
						outputString.Append(leaderName.ToUpper());
						outputString.Append(" ");
						outputString.Append (ScriptLocalization.Get ("Wins"));
						outputString.Append("[-]");
					}
					
					if(winCondition.Value == "Last" && leaderAlive == false)
					{
						outputString.Length = 0;
						outputString.Capacity = 0;
						outputString.Append("[666666]");
						outputString.Append (ScriptLocalization.Get ("Stale"));
						outputString.Append("[-]");
					}
					
					title.GetComponent<UILabel>().text = outputString.ToString();
					outputString.Length = 0;
					outputString.Capacity = 0;
					
					if(winCondition.Value == "Last")
					{
						if(isLeader == true)
						{
							outputString.Append (ScriptLocalization.Get ("Online_You_Win_Msg").Replace("XXXXXX",ColorToHex(leaderColor)));
						}
						
						else
						{
							outputString.Append("[666666]");
							outputString.Append("[");
							outputString.Append(ColorToHex(leaderColor));
							outputString.Append("]");
							outputString.Append(leaderName);
							outputString.Append("[-] ");
							outputString.Append(ScriptLocalization.Get ("Still"));
							outputString.Append("[-]");
						}
					}
					
					if(winCondition.Value == "Longest")
					{
						outputString.Append("[666666]");
						outputString.Append("[");
						outputString.Append(ColorToHex(leaderColor));
						outputString.Append("]");
						
						if(isLeader == true)
						{
							outputString.Append (ScriptLocalization.Get ("Playa"));
						}
						
						else
						{
							outputString.Append(leaderName);
						}
						
						outputString.Append("[-] ");
						outputString.Append (ScriptLocalization.Get ("MPT7"));
						outputString.Append(" [");
						outputString.Append(ColorToHex(leaderColor));
						outputString.Append("]");
						outputString.Append(Math.Round(leaderLength,0));
						outputString.Append(" ");
						
						outputString.Append (ScriptLocalization.Get ("MPT8"));
						
						outputString.Append ("[-]");
						
						if(LocalizationManager.CurrentLanguage == "German")
						{
							outputString.Append (" ");
							outputString.Append (ScriptLocalization.Get ("MPT8a"));
						}
						
						outputString.Append(".[-]");
					}
					
					if(winCondition.Value == "Most")
					{
						if(leaderLoops == 1)
						{
							loopString = ScriptLocalization.Get ("GO6s");
						}
						
						else
						{
							loopString = ScriptLocalization.Get ("GO6");
						}
						
						outputString.Append("[666666]");
						outputString.Append("[");
						outputString.Append(ColorToHex(leaderColor));
						outputString.Append("]");
						
						if(isLeader == true)
						{
							outputString.Append (ScriptLocalization.Get ("Playa"));
						}
						
						else
						{
							outputString.Append(leaderName);
						}
						
						outputString.Append("[-] ");
						outputString.Append (ScriptLocalization.Get ("MPT9"));
						outputString.Append(" [");
						outputString.Append(ColorToHex(leaderColor));
						outputString.Append("]");
						outputString.Append(leaderLoops);
						outputString.Append(" ");
						outputString.Append(loopString);
						outputString.Append("[-]");
						
						if(LocalizationManager.CurrentLanguage == "German")
						{
							outputString.Append (" ");
							outputString.Append (ScriptLocalization.Get ("MPT9a"));
						}
						
						outputString.Append(".[-]");
					}
					
					// As in Online, the tie list is built from the first tieNum list entries, with
					// the Playa text standing in for the local player.
					if(tieNum > 1)
					{
						icon.SetActive (false);
						photo.SetActive (false);
						multi.SetActive (false);
						smart.SetActive (false);
						message.SetActive (true);
						n = 0;
						outputString.Length = 0;
						outputString.Capacity = 0;
						
						for(n = 0;n < tieNum;n++)
						{
							checkerPlayer = proxy.arrayList[n] as GameObject;
							PlayerData checkerPlayerData = checkerPlayer.GetComponent<PlayerData>();
							
							if(checkerPlayer == playerObject.Value)
							{
								pName = ScriptLocalization.Get ("Playa");
								
								if(n > 0)
								{
									pName = pName.ToLower();
								}
							}
							
							else
							{
								pName = checkerPlayerData.PlayerName;
							}
							
							thisColor = checkerPlayerData.PlayerCol;
							outputString.Append("[666666][");
							outputString.Append(ColorToHex(thisColor));
							outputString.Append("]");
							outputString.Append(pName);
							outputString.Append("[-]");
							
							if(n < tieNum - 2)
							{
								outputString.Append(", ");
							}
							
							if(n == tieNum - 2)
							{
								outputString.Append (" ");
								outputString.Append (ScriptLocalization.Get ("Und"));
								outputString.Append (" ");
							}

							if(n == tieNum - 1)
							{
								outputString.Append ("\n");
								outputString.Append (ScriptLocalization.Get ("Joint"));
								outputString.Append ("[-]");
							}
						}
						message.GetComponent<UILabel>().text = outputString.ToString();
					}
					
					if(winCondition.Value == "Last" && leaderAlive == false)
					{
						icon.SetActive (false);
						photo.SetActive (false);
						smart.SetActive (false);
						multi.SetActive (false);
						message.SetActive (true);
						outputString.Length = 0;
						outputString.Capacity = 0;
						outputString.Append("[666666]");
						outputString.Append (ScriptLocalization.Get ("Kamikaze"));
						outputString.Append("[-]");
						message.GetComponent<UILabel>().text = outputString.ToString();
					}
					
					multi.GetComponent<UILabel>().text = outputString.ToString();
				break;
			}
		}

		/// <summary>
		/// Builds RRGGBB from the byte channels and drops alpha. A Color argument is first
		/// converted to Color32, with each channel scaled to 0–255. For example, r 255, g 128 and b
		/// 0 give FF8000.
		/// </summary>
		private string ColorToHex(Color32 color)
		{
			StringBuilder sb = new StringBuilder(color.r.ToString("X2"));
			sb.Append(color.g.ToString("X2"));
			sb.Append(color.b.ToString("X2"));
			return sb.ToString();
		}
	}
}
