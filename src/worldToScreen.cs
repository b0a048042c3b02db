/*
 * Converts a world point into centred coordinates scaled to the UI root and stores them in
 * screenPoint with z set to 0. This runs once on entering, or every frame when everyFrame is set.
 */
using UnityEngine;
using HutongGames.PlayMaker;



namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Turns a world point into a screen point.")]
	public class worldToScreen : FsmStateAction{


		[ActionSection("Data")]
		[UIHint (UIHint.FsmGameObject)]
		[Tooltip ("The world position to translate.")]
		[RequiredField]
		public FsmVector3 worldPoint;

		[UIHint (UIHint.FsmGameObject)]
		[Tooltip ("The variable to return.")]
		[RequiredField]
		public FsmVector3 screenPoint;

		public bool everyFrame;

		private float screenVertOffset;
		private float screenHorizOffset;
		private float scale;

		private GameObject root;

		// Reset our variables.
		public override void Reset ()
		{

			worldPoint = null;
			screenPoint = null;
			everyFrame = false;
		}



		public override void OnEnter ()
		{

			// Get the position of the camera
			screenVertOffset = Screen.height / 2;
			screenHorizOffset = Screen.width / 2;

			// Get the root.
			root = GameObject.Find ("UI Root");
			// The scale converts pixels to UI root units. A manualHeight of 720 on a 1080-pixel
			// screen gives about 0.667, so a point at pixel y 1080 becomes (1080 - 540) * 0.667 =
			// 360.
			scale = (float)root.GetComponent<UIRoot> ().manualHeight / Screen.height;

			// Do track once.
			track();

			if (!everyFrame) { Finish (); }
		}


		public override void OnUpdate ()
		{
			track();
		}


		void track(){

			float x = Camera.main.WorldToScreenPoint (worldPoint.Value).x;
			float y = Camera.main.WorldToScreenPoint (worldPoint.Value).y;

			float _x = (x - screenHorizOffset) * scale;
			float _y = (y - screenVertOffset)  * scale;

			screenPoint.Value = new Vector3 (_x, _y, 0);
		}




	}
}
