using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Opens the Google Play inbox. It sends success or fail from the matchmaker result, or cancel
	/// when the inbox is closed.
	/// </summary>
	[ActionCategory("Ultimate Mobile Multiplayer")]	
	[Tooltip("Show the Multiplayer Inbox.")]
	public class ShowMultiplayerInbox : FsmStateAction
	{
		[ActionSection("Set Up")]

		[Tooltip("The TBM Manager.")]
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmGameObject manager;

		[ActionSection("Events")]

		[Tooltip("Send the following event on succesful game start.")]
		public FsmEvent success;
		
		[Tooltip("Send the following event on failure.")]
		public FsmEvent fail;

		[Tooltip("Send the following event on failure.")]
		public FsmEvent cancel;


		public override void Reset()
		{
			manager = null;
			success = null;
			fail = null;
			cancel = null;
		}
		
		public override void OnEnter()
		{
			//Inbox closed?
			GooglePlayInvitationManager.ActionInvitationInboxClosed += AndroidInboxClosed;

			TBM.Matchmaker.MatchFoundEvent += ActionMatchFound;
			GooglePlayTBM.Instance.ShowInbox();
		}

		public override void OnExit()
		{
			// Leaving the state before either reply detaches both handlers too.
			GooglePlayInvitationManager.ActionInvitationInboxClosed -= AndroidInboxClosed;
			TBM.Matchmaker.MatchFoundEvent -= ActionMatchFound;
		}

		void ActionMatchFound (UM_TBM_MatchResult res)
		{
			TBM.Matchmaker.MatchFoundEvent -= ActionMatchFound;
			GooglePlayInvitationManager.ActionInvitationInboxClosed -= AndroidInboxClosed;
			
			if(res.IsSucceeded) {

				//Load the match data:
				if (manager.Value != null)
				{
					// manager is optional. Without it, success is still sent but no match is
					// stored.
					NativeTurnbasedData nativeData = manager.Value.GetComponent<NativeTurnbasedData>();
					nativeData.currentMatch = res.Match;	//Initialise current with this new match.
					// currentMatch is set first, then the game data is parsed from the stored
					// match.
					nativeData.ParseGameData();
				}

				//Return success:
				base.Fsm.Event(success);
			}

			else {
				Debug.Log (res.Error.Description);
				base.Fsm.Event(fail);
			}
		}

		void AndroidMatchCreationCanceled(AndroidActivityResult result) {
			GooglePlayTBM.ActionMatchCreationCanceled -= AndroidMatchCreationCanceled;
			base.Fsm.Event(cancel);
		}

		void AndroidInboxClosed(AN_InvitationInboxCloseResult result) {
			// Closing the inbox counts as cancel. Both handlers are detached so a later inbox close
			// or match does not re-fire them.
			GooglePlayInvitationManager.ActionInvitationInboxClosed -= AndroidInboxClosed;
			TBM.Matchmaker.MatchFoundEvent -= ActionMatchFound;
			base.Fsm.Event(cancel);
		}
	}
}
