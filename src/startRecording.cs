/*
 * Replay-kit start-recording action. Reset turns the microphone off and clears both events.
 * OnEnter raises the fail event without reading microphoneEnabled.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions 
{	
	[ActionCategory("iOS Replay Kit")]
	[Tooltip ("Start Recording.")]
	public class startRecording : FsmStateAction
	{
		[Tooltip("Use the microphone?")]
		public FsmBool microphoneEnabled;

		[Tooltip("Send the following event on succesful game start.")]
		public FsmEvent success;
		[Tooltip("Send the following event on failure.")]
		public FsmEvent fail;
		
		public override void Reset() 
		{

			microphoneEnabled = false;
			success = null;
			fail = null;
		}
		
		public override void OnEnter()
		{

			// Finish is not called, and the fail event drives the next transition.
			Fsm.Event(fail);
			
		}
		
		
	}
}
