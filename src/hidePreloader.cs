/*
 * Hides the native preloader overlay and finishes in the same frame; it takes no settings.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile")]
	[Tooltip("Hide the Preloader.")]
	public class hidePreloader : FsmStateAction
	{
		

		
		public override void Reset()
		{
			
			


			
		}
		
		public override void OnEnter() {
			
			
			
			MNP.HidePreloader();
			
			Finish();
		}
		
	}
}
