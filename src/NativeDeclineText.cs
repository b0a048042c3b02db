/*
 * Fills a UILabel with a localized decline message that names the declinee, using the forfeit text
 * instead when midGame is true, then finishes.
 */
using UnityEngine;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("NATIVE - Updates the text on the Invite panel.")]
	public class NativeDeclineText : ArrayListActions
	{
		[ActionSection("Required Data")]
		
		[Tooltip("The name of the declinee.")]
		[RequiredField]
		public FsmString declinee;

		[UIHint(UIHint.FsmGameObject)]
		[Tooltip ("The label to be updated.")]
		[RequiredField]
		public FsmGameObject labelObject;

		[UIHint(UIHint.FsmBool)]
		[Tooltip("Mid game?")]
		public FsmBool midGame;

		public override void Reset()
		{
			declinee = null;
			labelObject = null;
			midGame = false;
		}
		
		public override void OnEnter()
		{
			string txt = null;
			if (!midGame.Value)
				txt = ScriptLocalization.Get ("Online_Declined_1");
			else txt = ScriptLocalization.Get ("tbm_forfeit");
			// Both localized strings are expected to hold the token XXX, which is replaced by the
			// declinee's name; a string without the token passes through unchanged.
			txt = txt.Replace ("XXX", declinee.Value);
			labelObject.Value.GetComponent<UILabel>().text = txt;
			Finish();
		}
	}
}
