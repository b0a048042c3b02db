/*
 * Explodes a stone by hiding its mesh and spawning an explosion object through AdvancedExploder.
 * It then uses HOTween to animate that object's explosionTime from start to end. The action
 * finishes as soon as the tween is set up. The real completion comes later in TweenDone, which may
 * destroy the explosion object, may show the stone again, and sends sendEvent.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Explode a stone using Advanced Explosion & HOTween.")]
	public class ExplodeStoneAdvanced : FsmStateAction
	{
		
		/// <summary>
		/// This holds the explosion object from the latest entry. TweenDone overwrites it with the
		/// object carried by its own tween.
		/// </summary>
		private GameObject cachedObject;

		[ActionSection("Object")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The object to explode - only use this on the game stones.")]
		public FsmGameObject targetObject;

		[ActionSection("Tween")]
		
		[Tooltip("The name of the tween, for use later.")]
		public FsmString ID;
		
		[Tooltip("The start explostion time ... 0 = unexploded.")]
		public FsmFloat start;
		
		[Tooltip("The end explosion time ... 0 = unexploded.")]
		public FsmFloat end;
		
		[Tooltip("The length of time the tween will last, in seconds.")]
		public FsmFloat duration;
		
		[Tooltip("The delay before the tween starts, in seconds.")]
		public FsmFloat delay;
		
		[Tooltip("Set if you want the tween to play automatically.")]
		public FsmBool autoStart;
		
		[Tooltip("Set if you want the tween to ease in and out using quad smoothing.")]
		public FsmBool smooth;
		
		[Tooltip("The type of smoothing you want to use.")]
		public EaseType smoothtype;
		
		[ActionSection("On Completion")]
		[Tooltip("Set if you want the tween to be destroyed on completion.")]
		public FsmBool autoDestruct;
		
		[Tooltip("Set if you want the generated explosion object to to be destroyed on completion.")]
		public FsmBool autoDestroy;
		
		[Tooltip("Set if you want the stone to be visible on completion (used for a warp in effect).")]
		public FsmBool reappear;
		
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event on completion.")]
		public FsmEvent sendEvent;
		
		[Tooltip("Where to send the event.")]
		public FsmEventTarget eventTarget;

		public override void Reset()
		{
			targetObject   = null;
			ID		= null;

			// Plain floats and bools are converted to FSM variables here.
			start		= 0f;
			end			= 0f;
			duration   = 5f;
			delay		= 0f;
			
			autoStart	= true;
			autoDestruct = true;
			autoDestroy	= true;
			reappear = false;

			smooth		= true;
			smoothtype	= EaseType.EaseInOutQuad;
			
			sendEvent = null;
			eventTarget = null;
		}
		
		public override void OnEnter()
		{
			targetObject.Value.GetComponent<MeshRenderer>().enabled = false;
			cachedObject = targetObject.Value.GetComponent<AdvancedExploder>().Explode();
			// The start value is set before tweening, so the tween runs from start rather than
			// from whatever Explode left.
			cachedObject.GetComponent<AdvancedExplosion>().explosionTime = start.Value;
			
			TweenParms parms 			= new TweenParms();
			parms.Id(ID.Value);
			// The member is looked up by the name "explosionTime", so this string must match the
			// AdvancedExplosion member.
			parms.Prop("explosionTime", end.Value);
			parms.Delay(delay.Value);
			// With autoStart off, the tween is created paused, and the Id is the handle for
			// finding it again.
			if (!autoStart.Value) { parms.Pause(true); }
			parms.AutoKill(autoDestruct.Value);
			// When smooth is off, no ease is set and HOTween's default applies.
			if (smooth.Value) { parms.Ease(smoothtype); }            
			// Passing the explosion object and the stone with the callback means each completion
			// handles its own objects, even if the action has been re-entered since.
			parms.OnComplete(TweenDone, new object[] {cachedObject, targetObject.Value});
			HOTween.To( cachedObject.GetComponent<AdvancedExplosion>(), duration.Value, parms );

			// The state can end before the tween completes, and TweenDone still sends the event
			// afterwards.
			Finish();
		}
		
		public void TweenDone(TweenEvent data)
		{
			// parms[0] is the explosion object and parms[1] is the stone, in the order they were
			// passed to OnComplete.
			cachedObject = data.parms[0] as GameObject;
			
			// autoDestroy and reappear are read when the tween completes, not when it starts.
			if (autoDestroy.Value) { Object.Destroy(cachedObject); }
			if (reappear.Value) {  (data.parms[1] as GameObject).GetComponent<MeshRenderer>().enabled = true; }

 			Fsm.Event(eventTarget, sendEvent);
		}
	}
}
