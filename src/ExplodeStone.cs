/*
 * Hides a stone's mesh and triggers its MeshExploder, then sends the completion event and finishes
 * in the same frame.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Create a Splinetween using Curvy & HOTween.")]
	public class ExplodeStone : FsmStateAction
	{
		
		[ActionSection("Object")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The object to explode - only use this on the game stones.")]
		public FsmGameObject targetObject;
		
		[ActionSection("On Completion")]
		
		[Tooltip("Send the following event on completion.")]
		public FsmEvent sendEvent;
		
		[Tooltip("Where to send the event.")]
		public FsmEventTarget eventTarget;
		
		public override void Reset()
		{
			targetObject   = null;
			
			sendEvent = null;
			eventTarget = null;
		}
		
		public override void OnEnter()
		{
			// The renderer is hidden first, so only the explosion is seen. Both components must be
			// on the target, or GetComponent returns null and the call throws.
			targetObject.Value.GetComponent<MeshRenderer>().enabled = false;
			targetObject.Value.GetComponent<MeshExploder>().Explode();

 			// The event fires at once, not when the explosion ends.
 			Fsm.Event(eventTarget, sendEvent);
			Finish();
		}
	}
}
