/*
 * Shows the native preloader overlay with a title and message and finishes at once; the overlay
 * stays up until hidden, for example by hidePreloader.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile")]
	[Tooltip("Show a Preloader.")]
	public class showPreloader : FsmStateAction
	{
		
		[UIHint(UIHint.FsmString)]
		[Tooltip("The Preloader's title.")]
		public FsmString Title;
		
		[UIHint(UIHint.FsmString)]
		[Tooltip("The Preloader's message.")]
		public FsmString Message;

		public override void Reset()
		{
			
			Title=null;
			Message=null;
			
			
			
		}
		
		public override void OnEnter() {


		
			MNP.ShowPreloader(Title.Value,Message.Value);

			Finish();
		}

	}
}
