/*
 * Replay-kit availability check that raises the fail event as soon as the state is entered.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("iOS Replay Kit")]
	[Tooltip ("Check Availability.")]
	public class checkAvailability : FsmStateAction
	{
		[Tooltip("Send the following event if available.")]
		public FsmEvent success;
		[Tooltip("Send the following event if not.")]
		public FsmEvent fail;
		
		public override void Reset() 
		{

			success = null;
			fail = null;
		}
		
		public override void OnEnter()
		{

			// Only the fail event is sent here, and Finish is not called.
			Fsm.Event(fail);

		}


	}

}
