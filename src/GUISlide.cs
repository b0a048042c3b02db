/*
 * Shows or hides a UI panel: In activates the panel object directly, while Out sends the OUT event
 * to a PlayMaker FSM on the panel, which runs its own exit. The action finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{

	#region GUI SLIDE PACK

	[ActionCategory ("Tordevik")]
	[Tooltip ("Slides a GUI Panel in or out.")]
	public class GUISlide : FsmStateAction
	{
		[ActionSection ("GUI Panel")]
		[UIHint (UIHint.FsmGameObject)]
		[Tooltip ("The GUI Panel to slide.")]
		[RequiredField]
		[CheckForComponent (typeof(UIWidget))]
		public FsmGameObject GUIObject;

		
		[ActionSection ("Slide Direction")]
		[Tooltip ("In or out?")]
		public Tordevik.Tsuro.GUIDirection direction;

		
		// Reset our variables.
		public override void Reset ()
		{
			GUIObject = null;
			direction = Tordevik.Tsuro.GUIDirection.In;
		}
		
		
		// Code that runs on entering the state.
		public override void OnEnter ()
		{
			
			if (direction == Tordevik.Tsuro.GUIDirection.In) {
				try {
					GUIObject.Value.SetActive (true);
				} catch {
					Debug.Log ("GUI Error - In");
				}
			}
			
			if (direction == Tordevik.Tsuro.GUIDirection.Out) {

				try {
					// The hiding itself is left to that FSM. An unset panel or a missing FSM
					// component throws here, and the exception is caught and only logged.
					GUIObject.Value.GetComponent<PlayMakerFSM> ().SendEvent ("OUT");
				} catch {
					Debug.Log ("GUI Error - Out");
				}
			}
			
			Finish ();
		}
	}
}
#endregion
