/*
 * Sends a Google Analytics event hit on state entry unless the global bool Demo is true, and
 * finishes at once without waiting for any reply.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Google Analytics")]		
	public class GA_EventHit : FsmStateAction {
		
		public FsmString category;
		public FsmString action;
		public FsmString label;
		public FsmBool sendValue;
		public FsmInt val;


		public override void OnEnter() {
			if (!FsmVariables.GlobalVariables.GetFsmBool ("Demo").Value) {
				if (sendValue.Value ) {
					SA.Analytics.Google.Manager.Client.SendEventHit (category.Value, action.Value, label.Value, val.Value, false);
				}
				else {
					// When sendValue is false, -1 goes in the value slot and val is ignored.
					SA.Analytics.Google.Manager.Client.SendEventHit (category.Value, action.Value, label.Value, -1, false);
				}
			}

			Finish();
		}
	}

}
