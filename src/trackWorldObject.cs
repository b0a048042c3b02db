/*
 * Keeps a UI object over a world object by projecting the world position through the main camera
 * and converting the pixel result into UI root units.
 */
using UnityEngine;



namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Tracks a world object in screen space.")]
	public class trackWorldObject : FsmStateAction{


		[ActionSection("Data")]
		[UIHint (UIHint.FsmGameObject)]
		[Tooltip ("The world object to track.")]
		[RequiredField]
		public FsmOwnerDefault worldObject;

		[UIHint (UIHint.FsmGameObject)]
		[Tooltip ("The screen object doing the tracking.")]
		[RequiredField]
		public FsmGameObject screenObject;

		public bool everyFrame;

		private float screenVertOffset;
		private float screenHorizOffset;
		private float scale;

		private GameObject root;
		
		// Reset our variables.
		public override void Reset ()
		{
			
			worldObject = null;
			screenObject = null;
			everyFrame = false;
		}



		public override void OnEnter ()
		{

			// Get the position of the camera
			screenVertOffset = Screen.height / 2;
			screenHorizOffset = Screen.width / 2;

			// Get the root.
			root = GameObject.Find ("UI Root");
			// Screen centre and scale are computed once per state entry. With a 1080-pixel screen
			// and a manualHeight of 720, the scale is about 0.667.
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

			float x = Camera.main.WorldToScreenPoint (Fsm.GetOwnerDefaultTarget (worldObject).transform.position).x;
			float y = Camera.main.WorldToScreenPoint (Fsm.GetOwnerDefaultTarget (worldObject).transform.position).y;

			// Pixels are measured from the screen centre and then scaled. On a 1920 by 1080 screen
			// with scale 0.667, pixel x 1440 gives (1440 - 960) * 0.667 = 320.
			float _x = (x - screenHorizOffset) * scale;
			float _y = (y - screenVertOffset)  * scale;

			screenObject.Value.transform.localPosition = new Vector3 (_x, _y, 0);
		}
		
			


	}
}
