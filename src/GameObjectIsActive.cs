/*
 * Reads a GameObject's own active flag, stores the result and sends the matching event. This
 * happens once on entering, and again on each update when everyFrame is set.
 */
using System;
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	
	[ActionCategory ("Tordevik")]
	[Tooltip ("Tests if a Game Object is active.")]
	public class GameObjectIsActive : FsmStateAction
	{
		[RequiredField]
		[Tooltip ("The GameObject to test.")]
		public FsmOwnerDefault gameObject;
		
		[Tooltip ("Event to send if the GameObject is active.")]
		public FsmEvent trueEvent;
		
		[Tooltip ("Event to send if the GameObject is NOT active.")]
		public FsmEvent falseEvent;
		
		[UIHint (UIHint.Variable)]
		[Tooltip ("Store the result in a bool variable.")]
		public FsmBool storeResult;
		
		public bool everyFrame;
		
		public override void Reset ()
		{
			gameObject = null;
			trueEvent = null;
			falseEvent = null;
			storeResult = null;
			everyFrame = false;
		}
		
		public override void OnEnter ()
		{
			DoIsActive ();
			
			if (!everyFrame) {
				Finish ();
			}
		}
		
		public override void OnUpdate ()
		{
			DoIsActive ();
		}
		
		void DoIsActive ()
		{
			var go = Fsm.GetOwnerDefaultTarget (gameObject);
			// When the object does not resolve, storeResult keeps its value and no event is sent.
			if (go == null) {
				return;
			}
			// activeSelf is the object's own flag, so a child switched on under an inactive parent
			// still counts as active.
			bool isActive = go.activeSelf;
			storeResult.Value = isActive;
			
			Fsm.Event (isActive ? trueEvent : falseEvent);
		}
	}
}
