/*
 * Shows a native two-button popup with a title and message and maps the reply to FSM events. The
 * yes button sends YesEvent, while the no button and dismissing the popup both send NoEvent.
 * Finish is never called, so the state waits for one of these replies.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile")]
	[Tooltip("Show a Dialogue Box.")]
	public class dialogue : FsmStateAction
	{

		[UIHint(UIHint.FsmString)]
		[Tooltip("The Dialogue's title.")]
		public FsmString Title;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The Dialogue's message.")]
		public FsmString Message;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The Dialogue's YES text...Leave blank for default.")]
		public FsmString Yes;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The Dialogue's NO text...Leave blank for default.")]
		public FsmString No;

		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event on YES.")]
		public FsmEvent YesEvent;

		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event on NO.")]
		public FsmEvent NoEvent;

		public override void Reset()
		{
			
			Title=null;
			Message=null;
			// Button labels default to Yes and No; the values are passed to the popup as they
			// stand.
			Yes="Yes";
			No="No";
			YesEvent=null;
			NoEvent=null;
			
			
		}

		public override void OnEnter() {

			MNPopup m = new MNPopup (Title.Value, Message.Value);
			m.AddAction (No.Value, () => {
				OnDialogNo ();
			});
			m.AddAction (Yes.Value, () => {
				OnDialogYes ();
			});
			m.AddDismissListener( () => {
				OnDialogDismiss();
			});
			
			
			m.Show ();
		}


		private void OnDialogYes ()
		{
			Debug.Log ("Yes button pressed");
			Fsm.Event (YesEvent);
		}

		private void OnDialogNo ()
		{
			Debug.Log ("No button pressed");
			Fsm.Event (NoEvent);
		}

		private void OnDialogDismiss ()
		{
			Debug.Log ("Dialogue Dismissed");
			// Dismissal counts as a no.
			Fsm.Event (NoEvent);
		}


	}
}
