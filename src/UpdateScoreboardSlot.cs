/*
 * Writes a name line and a score line onto an NGUI label, each in its own fixed colour tag, with
 * "cm" after the score.
 */
using UnityEngine;
using System.Text;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Updates the multiplayer slider.")]
	public class UpdateScoreboardSlot : ArrayListActions
	{	
		[ActionSection("Required Data")]

		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The panel to be updated.")]
		[RequiredField]
		public FsmGameObject labelObject;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The player's name.")]
		[RequiredField]
		public FsmString name;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The player's score.")]
		[RequiredField]
		public FsmString score;

		public override void Reset()
		{
			labelObject = null;
			name = null;
			score = null;
		}
		
		public override void OnEnter()
		{
			// Both values are inserted as given, so a score of "42" ends the second line as "42cm"
			// before its closing tag.
			StringBuilder text = new StringBuilder("[666666]");
			text.Append(name.Value);
			text.Append("[-]\n[0082b3]");
			text.Append(score.Value);
			text.Append("cm[-]");

			labelObject.Value.GetComponent<UILabel> ().text = text.ToString();
			
			Finish();
		}
	}
}
