/*
 * Starts a camera shake by copying duration, speed and magnitude onto the main camera's
 * PerlinShake component and calling PlayShake. If there is no main camera or no such component,
 * the exception is caught and logged, and the action still finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Tordevik")]
	[Tooltip("Shake the Main Camera.")]
	public class CameraShake : FsmStateAction {

		[ActionSection("Shake Data")]
		[UIHint(UIHint.FsmFloat)]
		[Tooltip("Shake time in seconds.")]
		public FsmFloat duration;
		[UIHint(UIHint.FsmFloat)]
		[Tooltip("The speed of the shake.")]
		public FsmFloat speed;
		[UIHint(UIHint.FsmFloat)]
		[Tooltip("The maximum shake.")]
		public FsmFloat magnitude;
		
		public override void Reset()
		{
			duration = 2.0f;
			speed = 20.0f;
			magnitude = 0.1f;
		}
		
		public override void OnEnter()
		{
			try {
				Camera.main.GetComponent<PerlinShake>().duration = duration.Value;
				Camera.main.GetComponent<PerlinShake>().speed = speed.Value;
				Camera.main.GetComponent<PerlinShake>().magnitude = magnitude.Value;
				Camera.main.GetComponent<PerlinShake>().PlayShake();
				
			} catch {
				Debug.Log("No shakes for you!");
			}
			
			Finish();
		}
	}
}
