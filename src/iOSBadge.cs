/*
 * Action that finishes as soon as it is entered.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	
	[ActionCategory("Tordevik")]
	public class iOSBadge : FsmStateAction {

		public FsmInt badges;


		public override void OnEnter() {


			Finish();

		}


	}
}
