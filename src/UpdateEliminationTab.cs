/*
 * Sets a player's elimination label to the localised "Elimination" text, prefixed with an NGUI
 * colour tag in the player's colour taken from PlayerData.
 */
using UnityEngine;
using System.Text;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Tordevik")]
	[Tooltip ("Updates the info on the Player panel.")]
	public class UpdateEliminationTab : FsmStateAction
	{
		[ActionSection ("Required Data")]
		[RequiredField]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The player.")]
		public FsmGameObject PlayerObject;

		[RequiredField]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The label to be updated.")]
		public FsmGameObject labelObject;


		public override void Reset() 
		{

			PlayerObject = null;
			labelObject = null;

		}

		public override void OnEnter()
		{

			GameObject playerEliminationList = labelObject.Value;

			GameObject LM = FsmVariables.GlobalVariables.GetFsmGameObject ("Localisation Manager").Value;

			Color playerColour = PlayerObject.Value.GetComponent<PlayerData>().PlayerCol;

	
			// Only an opening colour tag is written, and no closing "[-]" follows.
			StringBuilder replaceString = new StringBuilder("[");
			replaceString.Append(ColorToHex(playerColour));
			replaceString.Append("]");
			replaceString.Append(I2.Loc.ScriptLocalization.Get("Elimination"));

			playerEliminationList.GetComponent<UILabel>().text = replaceString.ToString();


			Finish ();

		}

	/// <summary>
	/// Turns RGB into six uppercase hex digits, so (0, 130, 179) gives "0082B3". Alpha is ignored.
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
