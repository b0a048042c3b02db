/*
 * Builds the coloured, localised caption for the current player's AI label on a panel. OnEnter
 * reads the player's AI level, colour and name from its PlayerData, finds the "Label - AI" child
 * of the panel, and picks one of four localisation keys for that AI level at random. It then
 * writes NGUI colour-tagged text into the label's UILabel and finishes in the same frame.
 */
using UnityEngine;
using System;
using System.Text;

namespace HutongGames.PlayMaker.Actions {
	
	[ActionCategory("Tordevik")]
	[Tooltip ("Updates the text on the AI panel.")]
	public class UpdateAIText : FsmStateAction
	{
		[ActionSection ("Required Data")]
		[RequiredField]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The player who's turn it is.")]
		public FsmGameObject currentPlayer;
		[RequiredField]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The panel to be updated.")]
		public FsmGameObject panelObject;

		public override void Reset() 
		{
			
			currentPlayer = null;
			panelObject = null;
		}
		
		public override void OnEnter()
		{

			Tordevik.Tsuro.AIType aiLevel = currentPlayer.Value.GetComponent<PlayerData>().AI;
			// Integer Random.Range excludes its upper bound, so rand is 1 to 4.
			int rand = UnityEngine.Random.Range(1, 5);

			string replaceText = string.Empty;

			GameObject aiObject = null;

 
			int i;
			Transform playerPanelTransform = panelObject.Value.transform;
			Transform child = null;
			string childName = string.Empty;

			// Every child is checked with no early exit, so if several children share the name,
			// the last one is used.
			for (i = 0; i < playerPanelTransform.childCount; i++) {
				child = playerPanelTransform.GetChild(i);
				childName = child.name;
				if (childName == "Label - AI") {
					aiObject = child.gameObject;
				}
			}

			Color playerColour = currentPlayer.Value.GetComponent<PlayerData>().PlayerCol;

			string playerName = currentPlayer.Value.GetComponent<PlayerData>().PlayerName;

			// The whole caption sits inside a grey colour tag, and the player name sits inside a
			// nested tag in the player's own colour.
			StringBuilder replaceString = new StringBuilder("[666666][");

			switch (aiLevel)
			{
			// The level name and the number form the key, so a Medium AI with rand 3 looks up
			// "Medium3".
			case Tordevik.Tsuro.AIType.Easy:
				replaceText = "Easy" + rand;
				break;
			case Tordevik.Tsuro.AIType.Medium:
				replaceText = "Medium" + rand;
				break;
			case Tordevik.Tsuro.AIType.Hard:
				replaceText = "Hard" + rand;
				break;
			}

			replaceString.Append(ColorToHex(playerColour));
			replaceString.Append("]");
			replaceString.Append(playerName);
			replaceString.Append("[-] ");
			replaceString.Append(I2.Loc.ScriptLocalization.Get(replaceText));
			replaceString.Append("[-]");


			// This needs the panel to have a "Label - AI" child with a UILabel.
			aiObject.GetComponent<UILabel>().text = replaceString.ToString();


			Finish ();

		}

	/// <summary>
	/// The Color converts to Color32 with 0–255 channels, and each channel becomes two uppercase
	/// hex digits with alpha dropped, so (255, 128, 0) gives "FF8000".
	/// </summary>
	private string ColorToHex(Color32 color)
	{
		StringBuilder hex = new StringBuilder(color.r.ToString("X2"));
		hex.Append(color.g.ToString("X2"));
		hex.Append(color.b.ToString("X2"));
		return hex.ToString();
	}
	}
}
