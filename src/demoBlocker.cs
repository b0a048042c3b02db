/*
 * Branches on the global bool "Demo". When it is set, a localised popup is shown, and isDemoEvent
 * is sent once the popup closes. Otherwise notDemoEvent is sent at once. The action never calls
 * Finish, so it leaves the state only through these events.
 */
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	public class demoBlocker : FsmStateAction {
		[UIHint(UIHint.FsmEvent)]
		public FsmEvent isDemoEvent;
		
		[UIHint(UIHint.FsmEvent)]
		public FsmEvent notDemoEvent;

		public demoBlocker() {}

		public override void OnEnter() {
			// The global bool named "Demo" has to exist for this lookup.
			if (FsmVariables.GlobalVariables.GetFsmBool("Demo").Value) {
				MNPopup popup;
				string message = ScriptLocalization.Get("demo_not_enabled");
				string button = ScriptLocalization.Get("Online_OK");
				popup = new MNPopup(string.Empty, message);
				// Both the button and a dismiss go to OnMessageClose, so either way of closing
				// sends isDemoEvent.
				popup.AddAction(button, delegate() {
					OnMessageClose();
				} );
				popup.AddDismissListener(delegate() { 
					OnMessageClose();
				} );
				popup.Show();
			}
			else {
				Fsm.Event(notDemoEvent);
			}
		}
		
		private void OnMessageClose() {
			Fsm.Event(isDemoEvent);
		}
	}
}
