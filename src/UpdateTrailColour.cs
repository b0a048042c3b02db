/*
 * Sets the trail colour of a TimedTrailRenderer, either once or every frame. OnEnter caches the
 * component and applies the colour; with everyFrame set, OnUpdate reapplies the current FsmColor
 * value so that later changes to it are followed.
 */
using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Updates the 1st colour of a trail.")]
	public class UpdateTrailColour : FsmStateAction
	{
		private TimedTrailRenderer trail;

		[ActionSection("Object")]

		[UIHint(UIHint.FsmObject)]
		[CheckForComponent(typeof(TimedTrailRenderer))]
		[Tooltip("The trail object to tween.")]
		public FsmGameObject targetObject;

		[Tooltip("The colour.")]
		public FsmColor colour;

		public bool everyFrame;

		public override void Reset()
		{
			targetObject = null;
			colour = null;
			everyFrame = false;
		}

		public override void OnEnter()
		{
			// Cached here so that OnUpdate can reuse it on every frame.
			trail = targetObject.Value.GetComponent<TimedTrailRenderer>();

			updateColour ();
			
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			updateColour ();
		}
	
		private void updateColour()
		{
			trail.trailColor = colour.Value;
		}
	}
}
