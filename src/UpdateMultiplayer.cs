/*
 * Fills a panel of up to eight player slots from the GameObjects held in a PlayMaker array list
 * proxy on the owner object. OnEnter points the proxy at the named list, and UpdateMP then finds
 * each slot's children by name, switches on one slot per player and writes a coloured name plus
 * one score line chosen by the win condition. At the end the parent slider background is resized
 * to the player count.
 */
using UnityEngine;
using System;
using System.Text;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Updates the multiplayer slider.")]
	public class UpdateMultiplayer : ArrayListActions
	{
		/// <summary>
		/// The panel is expected to hold children "Icon - Player 1" to "Icon - Player 8"; list
		/// entries past the eighth are not shown.
		/// </summary>
		private const int MAX_PLAYERS = 8;

		[ActionSection("Required Data")]

		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The panel to be updated.")]
		[RequiredField]
		public FsmGameObject panelObject;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The current win condition.")]
		[RequiredField]
		public FsmString winCondition;

		[RequiredField]
		[Tooltip("The Game Manager.")]
		[CheckForComponent(typeof(PlayMakerArrayListProxy))]
		public FsmOwnerDefault gameObject;		

		[Tooltip("The array list with the players in it.")]
		public FsmString reference;

		[ActionSection("Atlas Data")]

		public FsmGameObject GUIAtlas;

		public FsmGameObject playerAtlas;

		public override void Reset()
		{
			panelObject = null;
			winCondition = null;
			gameObject = null;
			reference = null;
			GUIAtlas = null;
			playerAtlas = null;
		}

		public override void OnEnter()
		{
			if (SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(gameObject), reference.Value))
			{
				UpdateMP();
			}
			
			Finish();
		}
			
		public void UpdateMP()
		{
			if (!isProxyValid ())
				return;

			int playerCount = proxy.arrayList.Count;

			// Create temporary arrays.
			GameObject[] playerIcons = new GameObject[MAX_PLAYERS];
			GameObject[] playerBackgrounds = new GameObject[MAX_PLAYERS];
			GameObject[] playerLabels = new GameObject[MAX_PLAYERS];
			GameObject playerObject = null;
			GameObject sliderBackground = panelObject.Value.transform.parent.gameObject;

			// Set default variable values.
			int i = 0;
			int j = 0;
			string stats = string.Empty;
			string reward = string.Empty;
			float length = 0f;
			bool alive = false;
			Transform panelTransform = panelObject.Value.transform;
			Transform childTransform = null;
			string childName = string.Empty;

			// Set search paramaters for the Player Icons - level 1.
			for (i = 0; i < panelTransform.childCount; i++) 
			{
				// A child whose name matches a slot title fills that slot; if two children share a
				// name, the later one wins.
				childTransform = panelTransform.GetChild (i);
				childName = childTransform.name;

				if (childName == "Icon - Player 1") 
				{
					playerIcons [0] = childTransform.gameObject; 
				}

				if (childName == "Icon - Player 2") 
				{
					playerIcons [1] = childTransform.gameObject; 
				}

				if (childName == "Icon - Player 3") 
				{
					playerIcons [2] = childTransform.gameObject; 
				}

				if (childName == "Icon - Player 4") 
				{
					playerIcons [3] = childTransform.gameObject; 
				}

				if (childName == "Icon - Player 5") 
				{
					playerIcons [4] = childTransform.gameObject; 
				}

				if (childName == "Icon - Player 6") 
				{
					playerIcons [5] = childTransform.gameObject; 
				}

				if (childName == "Icon - Player 7") 
				{
					playerIcons [6] = childTransform.gameObject; 
				}

				if (childName == "Icon - Player 8") 
				{
					playerIcons [7] = childTransform.gameObject; 
				}
			}

			// Set search parameters for Player Icons - level 2, using the data we just found.
			for (i = 0; i < MAX_PLAYERS; i++) 
			{
				// Each of the eight slots must have been found above, because every icon's
				// transform is read here even when fewer players take part.
				panelTransform = playerIcons[i].transform;

				for (j = 0; j < panelTransform.childCount; j++) 
				{
					childTransform = panelTransform.GetChild (j);
					childName = childTransform.name;

					if (childName == "Background") 
					{
						playerBackgrounds [i] = childTransform.gameObject; 
					}

					if (childName == "Label") 
					{
						playerLabels [i] = childTransform.gameObject; 
					}
				}
			}

			// Activate only the right number of players for the current game and update them.
			for (i = 0; i < MAX_PLAYERS; i++) 
			{
				// Slots below the list count show a player; the others are switched off, which
				// also hides their background and label, since both were found under the icon.
				if (i < playerCount) 
				{
					// Activate players in this range.
					playerIcons[i].SetActive (true);
					playerBackgrounds [i].SetActive (true);

					// Set player slot to default background.
					playerIcons[i].GetComponent<UISprite> ().atlas = GUIAtlas.Value.GetComponent<UIAtlas>();
					// The default sprite is set on every run, so a slot that showed a photo
					// reverts when its player has none.
					playerIcons[i].GetComponent<UISprite> ().spriteName = "PlayerLarge";

					// Update data.
					playerObject = proxy.arrayList [i] as GameObject;
					PlayerData playerData = playerObject.GetComponent<PlayerData>();

					Color col = playerData.PlayerCol;
					// The tint is halfway between white and the player colour, e.g. red (1,0,0)
					// gives (1,0.5,0.5).
					Color colTint = Color.Lerp (Color.white, col, 0.5f);
					playerBackgrounds [i].GetComponent<UISprite> ().color = colTint;

					alive = playerData.Alive;

					// The key with the 's' suffix is used only for a count of exactly 1; any other
					// count, 0 included, keeps the plain key.
					stats = ScriptLocalization.Get("MPT6");
					if (playerData.Tiles == 1)
					{
						stats = ScriptLocalization.Get("MPT6s");
					}

					reward = ScriptLocalization.Get("GO6");
					if (playerData.Loops == 1)
					{
						reward = ScriptLocalization.Get("GO6s");
					}

					// Length is reset for each player, so one without a path shows 0; otherwise it
					// is the "Length" float of the path's PlayMaker FSM.
					length = 0f;
					if (playerData.PlayerPath)
					{
						length = playerData.PlayerPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value;
					}

					// The name is wrapped in an NGUI colour tag built from the player colour and
					// followed by a newline for the score line.
					StringBuilder text = new StringBuilder("[666666][");
					text.Append(ColorToHex(col));
					text.Append ("]");
					text.Append(playerData.PlayerName);
					text.Append("[-]\n");

					// "Last" shows the winner text for a surviving player and the tile count for
					// an eliminated one; "Longest" shows the rounded length and "Most" the loops;
					// any other value leaves just the name.
					if (winCondition.Value == "Last" && alive == true)
					{
						text.Append(ScriptLocalization.Get("Winner"));
						text.Append("[-]");
					}

					if (winCondition.Value == "Last" && alive == false)
					{
						text.Append(playerData.Tiles);
						text.Append(" ");
						text.Append(stats);
						text.Append("[-]");
					}

					if (winCondition.Value == "Longest")
					{
						text.Append(Math.Round(length, 0));
						text.Append(" ");
						text.Append(ScriptLocalization.Get("MPT8"));
						text.Append("[-]");
					}

					if (winCondition.Value == "Most")
					{
						text.Append(playerData.Loops);
						text.Append(" ");
						text.Append(reward);
						text.Append("[-]");
					}

					playerLabels[i].GetComponent<UILabel>().text = text.ToString();

					// With a photo, the tinted background is hidden and the icon shows the sprite
					// named after the player object, taken from the player atlas.
					if(playerData.GotPicture)
					{
						playerBackgrounds[i].SetActive(false);
						playerIcons[i].GetComponent<UISprite> ().atlas = playerAtlas.Value.GetComponent<UIAtlas>();
						playerIcons[i].GetComponent<UISprite> ().spriteName = playerObject.name;
					}
				}
				else 
				{	// Deactivate players outside of the range.
					playerIcons[i].SetActive (false);
				}
			}

			// Uses the full list count, even past eight: 96 per player, 16 per player after the
			// first, plus 84, so 3 players give 288 + 32 + 84 = 404.
			int height = playerCount * 96 + (playerCount - 1) * 16 + 84;
			sliderBackground.GetComponent<UISprite> ().height = height;
		}

		/// <summary>
		/// Gives six uppercase hex digits for NGUI colour tags with alpha dropped, e.g. bytes
		/// (255,128,0) give "FF8000".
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
