/*
 * Shows a native one-button popup with a title and message and sends OK_Event when it is closed.
 * The action finishes as soon as the popup is shown, without waiting for it.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile")]
	[Tooltip("Show a Pop-up.")]
	public class popUp : FsmStateAction
	{


		[UIHint(UIHint.FsmString)]
		[Tooltip("The Pop-up's title.")]
		public FsmString title;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The Pop-up's message.")]
		public FsmString message;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The Pop-up's OK text...Leave blank for default.")]
		public FsmString OK;

		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event on OK.")]
		public FsmEvent OK_Event;

		public override void Reset()
		{
			
			title=null;
			message=null;
			OK=null;
			OK_Event = null;
			

		}

		
		public override void OnEnter() {
		
			MNPopup m;

				// With empty OK text no button is added; only the dismiss listener sends OK_Event.
				if(OK.Value!=string.Empty)
				{
					m  = new MNPopup(title.Value, message.Value);
					m.AddAction(OK.Value, () => {
						OnMessageClose();
					});
					
					
					m.AddDismissListener( () => {
						// Pressing OK and dismissing both send the same event.
						OnMessageClose();
					});
				}
				else
				{
					m  = new MNPopup(title.Value, message.Value);
					
					
					m.AddDismissListener( () => {
						OnMessageClose();
					});
				}
			
				
				
				m.Show();
				
				Finish();

		}

		private void OnMessageClose()
		{
			Fsm.Event (OK_Event);
		}
	
	}
}
