/*
 * Starts a HOTween move of the target object's position or localPosition towards end, then
 * finishes the action at once and leaves the tween to run on its own. Options set the start point,
 * delay, pausing, easing and auto-kill, and a turbo factor divides both the delay and the
 * duration. With shadow control on, the mesh's shadow casting is set on entry and set again in
 * TweenDone. HOTween calls TweenDone on completion with the object and both flags passed as
 * parameters, and TweenDone then sends sendEvent.
 */
using UnityEngine;
using Holoville.HOTween;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Move an object using HOTween.")]
	public class PositionTween : FsmStateAction
	{

		/// <summary>
		/// Overwritten on every entry and again by TweenDone; the completion callback relies on the
		/// copy passed in the tween's parameters, not on this field.
		/// </summary>
		private GameObject cachedObject;

		[ActionSection("Object")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The object to move.")]
		public FsmGameObject targetObject;

		[ActionSection("Tween")]
		[Tooltip("The name of the tween, for use later.")]
		public FsmString ID;
		[Tooltip("Set the start point?")]
		public FsmBool setStart;
		[Tooltip("The starting position.")]
		public FsmVector3 start;
		[Tooltip("The final position.")]
		public FsmVector3 end;
		[Tooltip("Set if you want the tween to use local coordinates.")]
		public FsmBool local;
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
		[Tooltip("Set to True if you want a realtive tween.")]
		public FsmBool relative;

		[ActionSection("Turbo")]
		[UIHint(UIHint.FsmFloat)]
		[Tooltip("How much to amp the speed.")]
		public FsmFloat turboFactor;

		[ActionSection("Shadow Control")]
		public FsmBool enableShadowControl;
		public FsmBool shadowAtStart; 
		public FsmBool shadowAtEnd;

		[ActionSection("On Completion")]
		[Tooltip("Set if you want the tween to be destroyed on completion.")]
		public FsmBool autoDestruct;	
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event on completion.")]
		public FsmEvent sendEvent;
		[Tooltip("Where to send the event.")]
		public FsmEventTarget eventTarget;


		public override void Reset()
		{	
			targetObject = null;
			ID = null;
			start = null;
			end = null;
			local = false;
			setStart = false;
			duration = 5f;
			delay = 0f;
			autoStart = true;
			autoDestruct = true;
			smooth = true;
			smoothtype = EaseType.EaseInOutQuad;
			sendEvent = null;
			eventTarget = null;
			relative = false;
			turboFactor = 1f;
			enableShadowControl = false;
			shadowAtStart = true;
			shadowAtEnd = false;

		}

		public override void OnEnter()
		{
			cachedObject = targetObject.Value;


			// With shadow control on, the target needs a MeshRenderer here and again when the
			// tween completes.
			if (enableShadowControl.Value){
				
				if (shadowAtStart.Value){
					targetObject.Value.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
				} else{
					targetObject.Value.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				}
			}

			TweenParms tweenParms = new TweenParms();

			tweenParms.Id(ID.Value);

			if (local.Value)
			{
				// A start point is only applied to absolute tweens; with relative on, end is an
				// offset from wherever the object currently is.
				if (!relative.Value && setStart.Value)
				{
					targetObject.Value.transform.localPosition = start.Value;
				}

				tweenParms.Prop("localPosition", end.Value, relative.Value);
			}
			else  
			{
				if (!relative.Value && setStart.Value)
				{
					targetObject.Value.transform.position = start.Value;
				}

				tweenParms.Prop("position", end.Value, relative.Value);
			}

			// Turbo scales time down: a delay of 1 and a duration of 5 with turboFactor 2 give 0.5
			// s and 2.5 s.
			tweenParms.Delay(delay.Value / turboFactor.Value);

			if (!autoStart.Value)
			{
				tweenParms.Pause(true);
			}

			tweenParms.AutoKill(autoDestruct.Value);

			if (smooth.Value)
			{
				tweenParms.Ease(smoothtype);
			}

			// The parameter order here must match the indexes read in TweenDone: the object first,
			// then the enable flag, then the end shadow state.
			tweenParms.OnComplete(TweenDone, cachedObject, enableShadowControl.Value, shadowAtEnd.Value);

			HOTween.To(targetObject.Value.transform, duration.Value / turboFactor.Value, tweenParms);


			Finish();
		}



		/// <summary>
		/// Runs when the tween finishes, which may be long after this action has finished. It sets
		/// the end shadow state and exposes the moved object as event data before sending sendEvent
		/// to eventTarget.
		/// </summary>
		public void TweenDone(TweenEvent data)
		{

			cachedObject = data.parms[0] as GameObject;
			bool wantShadow = (bool)data.parms[1];
			bool shadowAtEnd  = (bool)data.parms[2];

			if (wantShadow){
				if (shadowAtEnd){
					cachedObject.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
				} else{
					cachedObject.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				}
			}

			Fsm.EventData.GameObjectData = cachedObject;
			base.Fsm.Event(eventTarget, sendEvent);

		}		




	}
}
