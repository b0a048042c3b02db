/*
 * Sends a Google Analytics screen hit for screenName on state entry, skipped while the global bool
 * Demo is true, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Google Analytics")]
	public class GA_ScreenHit : FsmStateAction {
		
		public FsmString screenName;

		public override void OnEnter() {
			if (!FsmVariables.GlobalVariables.GetFsmBool ("Demo").Value) {
				SA.Analytics.Google.Manager.Client.SendScreenHit (screenName.Value);
			}
			Finish();
		}
	}

}
