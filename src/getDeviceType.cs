using UnityEngine;
#if !UNITY_FLASH
#endif

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Gets the type of the device!")]
	public class getDeviceType : FsmStateAction
	{
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("The event to send if on Android.")]
		public FsmEvent android;

		[UIHint(UIHint.FsmEvent)]
		[Tooltip("The event to send if on iOS.")]
		public FsmEvent apple;

		[UIHint(UIHint.FsmEvent)]
		[Tooltip("The event to send if not sure.")]
		public FsmEvent unknown;

		private string deviceType = "unknown";
		public override void Reset()
		{
			android = null;
			apple = null;
			unknown = null;

		}

		public override void OnEnter()
		{
			deviceType = "android";

			switch (deviceType) {

			// APPLE DEVICES
			case "apple":
				Fsm.Event (apple);
				break;

			// ANDROID DEVICES
			case "android":

				Fsm.Event (android);
				break;

			// NO IDEA.
			default:
				Fsm.Event (unknown);
				break;
			}

			Finish();
		}
	}
}
