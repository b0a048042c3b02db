/*
 * Holds four actions for branching on the device. One checks the device model string, AspectRatio
 * sets a camera's field of view for the screen shape, and two send their negative event without
 * checking anything. Each of them finishes on entry.
 */
namespace HutongGames.PlayMaker.Actions
{
	using UnityEngine;

	[ActionCategory("Tordevik")]
	[Tooltip("Detects Amazon devices.")]
	public class DetectAmazon : FsmStateAction
	{
		[ActionSection("Events")]
		
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event if the device is from Amazon.")]
		public FsmEvent isAmazon;
		
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event the device is not from Amazon.")]
		public FsmEvent isNotAmazon;
		

		public override void Reset()
		{
			isAmazon   = null;
			isNotAmazon   = null;
			
		}
		
		public override void OnEnter()
		{
			// The model string is lowercased before the Contains check, so the match ignores case
			// against the lowercase literal.
			if (SystemInfo.deviceModel.ToLower().Contains("amazon")) {
				Fsm.Event(isAmazon);
			} else {
				Fsm.Event(isNotAmazon);
			}
			
			Finish();
		}
	}

	/// <summary>
	/// Widens the camera's vertical field of view on screens narrower than 16:9 and never sets it
	/// below defaultFOV.
	/// </summary>
	[ActionCategory("Tordevik")]
	[Tooltip("Sets the FOV correctly, based on the device's aspect ratio")]
	public class AspectRatio : FsmStateAction
	{
		
		[ActionSection("Data")]
		
		[Tooltip("The camera you want to set.")]
		public FsmGameObject camera;
		
		[Tooltip("The default FOV at 16:9.")]
		public FsmFloat defaultFOV;
		
		public override void Reset()
		{
			camera = null;
			defaultFOV = 20f;
		}
		
		public override void OnEnter()
		{
			// Get the default aspect.
			float defaultAspect = 1.7777778f;
			
			// Get the device's aspect.
			float deviceAspect = camera.Value.GetComponent<Camera>().aspect;
			
			// The hard-coded aspect is 16/9. For a 4:3 screen (1.333) with a default of 20, this
			// gives 1.7778 / 1.3333 × 20 ≈ 26.7.
			float newFieldOfView = ((defaultAspect/deviceAspect) * defaultFOV.Value);
			
			// If it's wider than 2.1:1 then set as default.
			if (deviceAspect > 2.1f) { newFieldOfView = defaultFOV.Value; }
			
			// Screens wider than 16:9 would give less than the default. For example, a 2.0 aspect
			// gives 17.8, which is raised back to 20.
			if (newFieldOfView < defaultFOV.Value)
			{
				newFieldOfView = defaultFOV.Value;
			}
			
			// Set the FOV.
			camera.Value.GetComponent<Camera>().fieldOfView = newFieldOfView;
			
			Finish();
		}
	}
	
	
	[ActionCategory("Tordevik")]
	[Tooltip("Detects iPad3.")]
	public class DetectIPad3 : FsmStateAction
	{
		[ActionSection("Events")]
		
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event if the device is an iPad3.")]
		public FsmEvent IPad3;
		
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event the device is not an iPad3.")]
		public FsmEvent notIPad3;
		

		public override void Reset()
		{
			IPad3   = null;
			notIPad3   = null;
			
		}
		
		public override void OnEnter()
		{
			// Only notIPad3 is sent here. The IPad3 event is never fired by this code.
			Fsm.Event(notIPad3);
			Finish();
		}
	}
	
	[ActionCategory("Tordevik")]
	[Tooltip("Detects Single Core iOS Devices.")]
	public class DetectShitDevice : FsmStateAction
	{
		[ActionSection("Events")]
		
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event if the device is shit.")]
		public FsmEvent shit;
		
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event the device is not shit.")]
		public FsmEvent notShit;
		

		public override void Reset()
		{
			shit   = null;
			notShit   = null;
			
		}
		
		public override void OnEnter()
		{
			// Only notShit is sent here, whatever the device.
			Fsm.Event(notShit);
			Finish();
		}
	}
}
