using UnityEngine;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	#region Set Localization String

	[ActionCategory ("Tordevik")]
	[Tooltip ("Set the localization key of an object.")]
	public class setLocalizationKey : FsmStateAction
	{
		// The label we are going to change.
		[Tooltip ("The label to change.")]
		[CheckForComponent (typeof(I2.Loc.Localize))]
		public FsmGameObject targetObject;
		
		
		[Tooltip ("The language to change to.")]
		public FsmString key;
		
		// Reset our variables.
		public override void Reset ()
		{
			targetObject = null;
			key = null;
		}
		
		
		// Code that runs on entering the state.
		public override void OnEnter ()
		{
			
			// A missing target or Localize component is only logged, and the action still
			// finishes, so the state moves on with the text unchanged.
			try {
				Localize l = targetObject.Value.GetComponent<Localize> ();
				l.SetTerm (key.Value);
			} catch {
					Debug.Log ("Set Loc. Key Error!");

				}

			Finish ();
		}
	}
	
	#endregion	
}
