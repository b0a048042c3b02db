/*
 * Opens the platform's native find-match screen for a player range and turns its answer into one
 * of three FSM events. A found match sends success or fail; on success the match is stored in the
 * manager's NativeTurnbasedData and parsed there. An Android match-creation cancel sends cancel.
 * The state stays active until one of these replies arrives.
 */
using UnityEngine;
using SA.Common.Pattern;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("Show the default match making menu.")]
	public class ShowMatchMakingUI : FsmStateAction
	{

		[ActionSection("Set Up")]

		[Tooltip("The TBM Manager.")]
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmGameObject manager;

		[Tooltip("The minimum number of players allowed.")]
		public FsmInt minPlayers;

		[Tooltip("The maximum number of players allowed.")]
		public FsmInt maxPlayers;

		[Tooltip("The text to show.")]
		public FsmString message;



		[ActionSection("Events")]

		[Tooltip("Send the following event on succesful game start.")]
		public FsmEvent success;

		[Tooltip("Send the following event on failure.")]
		public FsmEvent fail;

		[Tooltip("Send the following event on failure.")]
		public FsmEvent cancel;

		[Tooltip("Send the following event on match quit.")]
		public FsmEvent quit;


		public override void Reset()
		{
			
			manager=null;
			// Defaults allow two to eight players in a match.
			minPlayers=2;
			maxPlayers=8;
			message = "Come play Tsuro with me!";
			success = null;
			fail=null;
			cancel = null;
			quit = null;
			

		}

		
		public override void OnEnter() {

			// Both handlers are subscribed before the UI opens, and either one unsubscribes both
			// when called.
			TBM.Matchmaker.MatchFoundEvent += ActionMatchFound;
    		GooglePlayTBM.ActionMatchCreationCanceled += AndroidMatchCreationCanceled;
			// The action does not call Finish; it waits for one of the two handlers to send an
			// event.
			TBM.Matchmaker.ShowNativeFindMatchUI((int)minPlayers.Value,(int)maxPlayers.Value);


		}

		public override void OnExit() {
			// Leaving the state before either reply detaches both handlers too.
			TBM.Matchmaker.MatchFoundEvent -= ActionMatchFound;
			GooglePlayTBM.ActionMatchCreationCanceled -= AndroidMatchCreationCanceled;
		}

		void ActionMatchFound (UM_TBM_MatchResult res) 
		{
			TBM.Matchmaker.MatchFoundEvent -= ActionMatchFound;
			GooglePlayTBM.ActionMatchCreationCanceled -= AndroidMatchCreationCanceled;
			if(res.IsSucceeded)
			{
				// Without a manager the match is not stored, but success is still sent.
				if(manager.Value!=null)
				{
					NativeTurnbasedData thisManager = manager.Value.GetComponent<NativeTurnbasedData>();
					// Stores the match on the manager, then has the manager parse its game data,
					// before success leaves the state.
					thisManager.currentMatch=res.Match;
					thisManager.ParseGameData();
				}
				Fsm.Event (success);

			}
			else
			{
				Fsm.Event (fail);
			}
		}

		
		/// <summary>
		/// Only Android's creation-cancel callback maps to the cancel event; fail is sent only for
		/// an unsuccessful match result.
		/// </summary>
		void AndroidMatchCreationCanceled (AndroidActivityResult result) {
			GooglePlayTBM.ActionMatchCreationCanceled -= AndroidMatchCreationCanceled;
			TBM.Matchmaker.MatchFoundEvent -= ActionMatchFound;
			Fsm.Event (cancel);
		}
		
		
		void AndroidInboxClosed (AN_InvitationInboxCloseResult result) {
			GooglePlayInvitationManager.ActionInvitationInboxClosed -= AndroidInboxClosed;
			Fsm.Event (cancel);
		}
		
	
	}
}
