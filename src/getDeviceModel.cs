using UnityEngine;
#if !UNITY_FLASH
#endif

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Gets the model of the device!")]
	public class getDeviceModel : FsmStateAction
	{
		[UIHint(UIHint.FsmString)]
		[Tooltip("The variable in which to store the device name.")]
		public FsmString deviceName;

		public override void Reset()
		{
			deviceName = null;
		}

		public override void OnEnter()
		{
			deviceName.Value = SystemInfo.deviceModel;

			Finish();
		}
	}
}
