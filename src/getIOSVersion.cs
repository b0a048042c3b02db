using UnityEngine;
#if !UNITY_FLASH
#endif

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Gets the version of iOS.")]
	public class getIOSVersion : FsmStateAction
	{
		[UIHint(UIHint.FsmString)]
		[Tooltip("The variable in which to store the device name.")]
		public FsmFloat version;

		public override void Reset()
		{
			version = null;
		}

		public override void OnEnter()
		{
			float v = -1;
			string deviceOS = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
			if (!float.TryParse (deviceOS.Substring (0,3), out v)) v = -1;

			version.Value = v;

			Finish();
		}
	}
}
