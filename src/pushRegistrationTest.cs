/*
 * Requests the device's push ID through UM_NotificationController and reports the outcome through
 * Success_Event or Failure_Event, optionally mailing the ID. The action finishes straight after
 * the request, and OnPushIdLoaded handles the later reply.
 */
using UnityEngine;
using SA.Common.Pattern;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Diagnostic Action for Push IDs.")]
	public class pushRegistrationTest : FsmStateAction
	{

		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event on Success.")]
		public FsmEvent Success_Event;
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event on Failure.")]
		public FsmEvent Failure_Event;
		
		[UIHint(UIHint.FsmBool)]
		[Tooltip("Mail Device ID?")]
		public FsmBool mailID;


		public override void Reset()
		{	
			Success_Event = null;
			Failure_Event = null;
			mailID = false;
		}

		public override void OnEnter()
		{
			// Detached first, so entering again before the reply still attaches the handler once.
			UM_NotificationController.OnPushIdLoadResult -= OnPushIdLoaded;
			UM_NotificationController.OnPushIdLoadResult += OnPushIdLoaded;
			
			Singleton<UM_NotificationController>.Instance.RetrieveDevicePushId ();
			Finish();

		}


		void OnPushIdLoaded(UM_PushRegistrationResult res) {
			// Detaches itself on the first reply, so a later result doesn't fire the events again.
			UM_NotificationController.OnPushIdLoadResult -= OnPushIdLoaded;
			if(res.IsSucceeded) {
				
				Fsm.Event(Success_Event);
				
				// Mailing happens after Success_Event has been sent and uses the deviceId from the
				// result.
				if(mailID.Value){
					UM_ShareUtility.SendMail("Device ID", res.deviceId, "developer@studio.example");
				}
				
			} else {	
				Fsm.Event(Failure_Event);
			}
		} 		


	}
}
