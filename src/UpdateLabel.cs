/*
 * Sets an NGUI label's text to the I2 Localization string for a key, then finishes at once; the
 * target object must carry a UILabel component.
 */
using UnityEngine;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Updates the text on the specified NGUI label.")]
	public class UpdateLabel : FsmStateAction
	{
		[ActionSection("Required Data")]

		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The label to be updated.")]
		[RequiredField]
		public FsmGameObject labelObject;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The localisation key to use.")]
		[RequiredField]
		public FsmString localistationKey;

		public override void Reset()
		{
			labelObject = null;
			localistationKey = null;
		}

		public override void OnEnter()
		{
			// The text is looked up and set once, on entry, and is not refreshed later.
			labelObject.Value.GetComponent<UILabel>().text = ScriptLocalization.Get(localistationKey.Value);
			
			Finish();
		}
	}
}
