/*
 * Replay-kit action that finishes as soon as it is entered and does nothing else.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("iOS Replay Kit")]
	[Tooltip ("Discards the recording. Duh.")]
	public class dsicardRecording : FsmStateAction
	{

		
		public override void Reset() 
		{

		}
		
		public override void OnEnter()
		{

			Finish();
		}
		
		
	}
}
