/*
 * Writes one player's entry on a score board label: the name in an NGUI colour tag made from the
 * player's colour, then a second line in a fixed colour tag with a score picked by the win
 * condition. The player object must carry PlayerData, and the action finishes straight away.
 */
using UnityEngine;
using System;
using System.Text;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Updates the online score slider.")]
	public class UpdateOnlineBoardSlot : ArrayListActions
	{	
		[ActionSection("Required Data")]

		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The panel to be updated.")]
		[RequiredField]
		public FsmGameObject labelObject;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The player object.")]
		[RequiredField]
		public FsmGameObject playerObject;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The current win condition.")]
		[RequiredField]
		public FsmString winCondition;

		public override void Reset()
		{
			labelObject = null;
			playerObject = null;
			winCondition = null;
		}
			
		public override void OnEnter()
		{
			PlayerData playerData = playerObject.Value.GetComponent<PlayerData>();

			Color col = playerData.PlayerCol;
			string playerName = playerData.PlayerName;

			StringBuilder text = new StringBuilder("[");
			text.Append(ColorToHex(col));
			text.Append ("]");
			text.Append(playerName);
			// Each case below closes this colour tag with "[-]"; a win condition that matches no
			// case adds nothing after it.
			text.Append("[-]\n[666666]");

			string scoreString = null;
			
			switch(winCondition.Value) 
			{
			case "Last":
				text.Append(playerData.Tiles);
				text.Append(" ");

				// The 's' key is chosen only for exactly one tile; 0 or more than one use the
				// plain key.
				if(playerData.Tiles == 1)
				{
					scoreString = ScriptLocalization.Get("MPT6s");
				}
				else
				{
					scoreString = ScriptLocalization.Get("MPT6");
				}

				text.Append(scoreString);
				text.Append("[-]");
				break;
				
			case "Longest":
					float length = 0f;
			
					// Length stays 0 when there is no path object and is rounded to a whole
					// number, e.g. 12.6 shows as 13.
					if (playerData.PlayerPath)
					{
						length = playerData.PlayerPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value;
					}

					text.Append(Math.Round(length, 0));
					text.Append(" ");
					text.Append(ScriptLocalization.Get("MPT8"));
					text.Append("[-]");
				break;

			case "Most":
					text.Append(playerData.Loops);
					text.Append(" ");

					// Loops use their own key pair, again with the 's' key only for a count of 1.
					if(playerData.Loops == 1)
					{
						scoreString = ScriptLocalization.Get("MPT10s");
					}
					else
					{
						scoreString = ScriptLocalization.Get("MPT10");
					}

					text.Append(scoreString);
					text.Append("[-]");
				break;
			}

			labelObject.Value.GetComponent<UILabel> ().text = text.ToString();
			
			Finish();
		}

		/// <summary>
		/// Six uppercase hex digits from the 0–255 channels, with alpha left out.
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
