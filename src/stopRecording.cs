/*
 * Replay-kit stop-recording action that clears its events on reset and raises the fail event on
 * entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions 
{
	[ActionCategory("iOS Replay Kit")]
	[Tooltip ("Stop Recording.")]
	public class stopRecording : FsmStateAction
	{
		[Tooltip("Send the following event on succesful game start.")]
		public FsmEvent success;
		[Tooltip("Send the following event on failure.")]
		public FsmEvent fail;
		
		public override void Reset() 
		{

			success = null;
			fail = null;
		}
		
		public override void OnEnter()
		{
			
			// Control leaves this state only through the transition bound to fail.
			Fsm.Event(fail);

		}
		
		
	}
}
