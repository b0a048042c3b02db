/*
 * Refreshes a player's tab: the name in an NGUI colour tag, a stats line or a rename prompt, a
 * tinted icon background, and a photo in place of the icon when the player has one. updateTab
 * finds the panel's children by name on every run; OnEnter runs it once and, with everyFrame set,
 * OnUpdate repeats it each frame until the state exits.
 */
using UnityEngine;
using System;
using System.Text;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Updates the info on the Player panel.")]
	public class UpdatePlayerTab : FsmStateAction
	{
		[ActionSection("Required Data")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The player.")]
		[RequiredField]
		public FsmGameObject PlayerObject;

		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The panel to be updated.")]
		[RequiredField]
		public FsmGameObject panelObject;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The current win condition.")]
		[RequiredField]
		public FsmString winCondition;				

		[UIHint(UIHint.FsmString)]
		[Tooltip("The current game Mode.")]
		[RequiredField]
		public FsmString gameMode;
		
		/// <summary>
		/// When true, lengthOverride replaces the FSM length.
		/// </summary>
		public bool overrideLength;

		[UIHint(UIHint.FsmFloat)]
		[Tooltip("The value to use for the length.")]
		[RequiredField]
		public FsmFloat lengthOverride;

		public bool everyFrame;

		public override void Reset()
		{
			PlayerObject = null;
			panelObject = null;
			winCondition = null;
			// Any value other than "Single Player" takes the win-condition branches below.
			gameMode = "Multiplayer";
			lengthOverride = null;
			overrideLength = false;
			everyFrame = false;
		}

		public override void OnEnter()
		{
			updateTab ();
			
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			updateTab ();
		}		
		
		private void updateTab()
		{
			GameObject labelPlayer = null;
			GameObject spritePhoto = null;
			GameObject spriteIcon = null;
			GameObject spriteBackground = null;
			string baseName = null;
			string photoName = null;
			
			// Setup variables.
			float length = 0f;
			int loops = 0;
			int tiles = 0;
			
			PlayerData playerData = PlayerObject.Value.GetComponent<PlayerData>();
			
			GameObject playerPath = playerData.PlayerPath;
			// Without a path object the length stays 0 whatever overrideLength says.
			if (playerPath)
			{
				if (overrideLength)
				{					
					length = lengthOverride.Value;
				}
				else
				{
					length = playerPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value;
				}
			}
			
			loops = playerData.Loops;
			tiles = playerData.Tiles;
			
			// Set paramaters for path searching.
			int i = 0;
			Transform panelTransform = panelObject.Value.transform;
			Transform childTransform = null;
			string childName = string.Empty;
			
			// The panel must hold "Label - Player", "Player Icon" and "Player Photo" children;
			// with duplicate names the later child wins.
			for (i = 0; i < panelTransform.childCount; i++) 
			{
				childTransform = panelTransform.GetChild (i);
				childName = childTransform.name;
				
				if (childName == "Label - Player") 
				{
					labelPlayer = childTransform.gameObject; 
				}
				
				if (childName == "Player Icon") 
				{
					spriteIcon = childTransform.gameObject; 
				}
				
				if (childName == "Player Photo") 
				{
					spritePhoto = childTransform.gameObject; 
				}
			}
			
			// Set paramaters for the next search.
			panelTransform = spriteIcon.transform;
			
			// The tinted background is looked up under the icon, not under the panel.
			for (i = 0; i < panelTransform.childCount; i++) 
			{
				childTransform = panelTransform.GetChild (i);
				childName = childTransform.name;
				
				if (childName == "Background") 
				{
					spriteBackground = childTransform.gameObject; 
				}
			}
			
			// Update player tab.
			Color col = playerData.PlayerCol;
			Color colTint = Color.Lerp (Color.white, col, 0.5f);			
			bool customName = playerData.CustomName;
			
			StringBuilder text = new StringBuilder("[");
			text.Append(ColorToHex(col));
			text.Append ("]");
			text.Append(playerData.PlayerName);
			text.Append("[-]");
			string newName = ScriptLocalization.Get("Rename Player");
			
			// Set default player name after the 2nd turn.
			int turnCheck = FsmVariables.GlobalVariables.GetFsmInt ("Turn Check").Value;

			// A global "Turn Check" above 2 shows stats even for players without a custom name; at
			// 2 or below those players see the rename prompt.
			if (turnCheck > 2) 
			{
				customName = true;
			}

			// Set node stats.
			if (customName)
			{
				// Single Player shows length and loops on two lines and ignores the win condition.
				if (gameMode.Value == "Single Player")
				{
					text.Append("\n[666666]");
					text.Append(Math.Round(length, 0));
					text.Append(" ");
					text.Append(ScriptLocalization.Get("MPT8"));
					string loopsText = ScriptLocalization.Get("GO6");

					if(loops == 1)
					{
						loopsText = ScriptLocalization.Get("GO6s");
					}

					text.Append("\n");
					text.Append(loops);
					text.Append(" ");
					text.Append(loopsText);
					text.Append("[-]");
				}
				else
				{
					// Other modes show one line for the win condition: tiles for "Last", rounded
					// length for "Longest", loops for "Most"; any other value adds nothing.
					if (winCondition.Value == "Last")
					{
						string tilesString = ScriptLocalization.Get("GO2");	
						// Count keys take the 's' suffix only for exactly 1.
						if(tiles == 1)
						{
							tilesString = ScriptLocalization.Get("GO2s");
						}

						text.Append("\n[666666]");
						text.Append(tiles);
						text.Append(" ");
						text.Append(tilesString);
						text.Append("[-]");
					}
					
					if (winCondition.Value == "Longest")
					{
						text.Append("\n[666666]");
						text.Append(Math.Round(length, 0));
						text.Append(" ");
						text.Append(ScriptLocalization.Get("MPT8"));
						text.Append("[-]");
					}
					
					if (winCondition.Value == "Most")
					{
						string loopsString = ScriptLocalization.Get("GO6");
						if(loops == 1)
						{
							loopsString = ScriptLocalization.Get("GO6s");
						}

						text.Append("\n[666666]");
						text.Append(loops);
						text.Append(" ");
						text.Append(loopsString);
						text.Append("[-]");
					}
				}
			}
			else
			{
				text.Append("\n[666666]");
				text.Append(newName);
				text.Append("[-]");
			}
			
			labelPlayer.GetComponent<UILabel>().text = text.ToString();
			
			// The background gets the halfway blend of white and the player colour.
			spriteBackground.GetComponent<UISprite>().color = colTint;
			
			// Check if we have a Facebook picture for this player, and activate the right icon and photo.
			if(playerData.GotPicture)
			{
				// Icon and photo are set in both branches, so a tab that showed another player
				// before always ends with the right one; the photo sprite is named after the
				// player object.
				spriteIcon.SetActive(false);
				spritePhoto.SetActive(true);
				baseName = PlayerObject.Value.name;
				photoName = baseName;
				spritePhoto.GetComponent<UISprite>().spriteName = photoName;
			}
			else
			{
				spriteIcon.SetActive(true);
				spritePhoto.SetActive(false);
			}
		}
		
		/// <summary>
		/// Six uppercase hex digits with alpha dropped, e.g. bytes (0,130,179) give "0082B3".
		/// </summary>
		private string ColorToHex(Color32 color)
		{
			StringBuilder hex = new StringBuilder(color.r.ToString("X2"));
			hex.Append(color.g.ToString("X2"));
			hex.Append(color.b.ToString ("X2"));
			return hex.ToString();
		}
	}
}
