/*
 * Switches the I2 Localization current language to the given name and finishes at once.
 */
using UnityEngine;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	#region Set Localization String

	[ActionCategory ("Tordevik")]
	[Tooltip ("Set the localization language.")]
	public class setLanguage : FsmStateAction
	{
		[ActionSection ("Data")]
		[Tooltip ("The language to change to.")]
		public FsmString language;
		
		
		// Reset our variables.
		public override void Reset ()
		{
			language = "English";
		}
		
		
		// Code that runs on entering the state.
		public override void OnEnter ()
		{
			// The name is passed unchanged, with no check against the available languages.
			LocalizationManager.CurrentLanguage = language.Value;

			Finish ();
		}
	}
	
	#endregion	
}
