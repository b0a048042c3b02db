/*
 * Logs prefix followed by message on entry. With everyFrame set, the action stays active and logs
 * the same text again on every update until the state exits.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Pushes out Debug Msgs.")]
	[System.Serializable]
	public class debugText : FsmStateAction
	{
		[UIHint(UIHint.FsmString)]
		public FsmString prefix;
		
		[UIHint(UIHint.FsmString)]
		public FsmString message;
		
		[Tooltip("Repeat every frame. E.g.,  useful if you're waiting for the state to change.")]
		public bool everyFrame;
		

		public override void Reset()
		{
			prefix   = null;
			message   = null;
			
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			Debug.Log(prefix.Value + message.Value);
			
			// Finish is skipped only in every-frame mode, which is what keeps OnUpdate running.
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			Debug.Log(prefix.Value + message.Value);
		}
	}
}
