/*
 * Asks OneSignal to register the device for push notifications, sends success if the call returns
 * or failed if it throws, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("One Signal")]
	[Tooltip("Register Device.")]
	public class pushRegistration : FsmStateAction
	{
		
		//EVENTS
		[ActionSection("EVENTS")]
		[RequiredField]
		public FsmEvent success;		
		[RequiredField]
		public FsmEvent failed;	


		public override void Reset()
		{	
			success = null;
			failed = null;

		}

		public override void OnEnter()
		{
			
			try
			{
				
			// Success here only means the call returned without an exception; the registration
			// result itself is not awaited.
			OneSignal.RegisterForPushNotifications();
			
			Debug.Log("OneSignal - Register for push succeded!");
				
				if(success != null)
					Fsm.Event(success);
				
			}
			catch
			{
				
				Debug.Log("OneSignal - Register for push failed!");
				if(failed != null)
					Fsm.Event(failed);
				

				
			}
			
			Finish();
		}
		
		
	}
}
