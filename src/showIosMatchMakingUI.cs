/*
 * Game Center turn-based matchmaking action. Reset sets player limits of 2 to 8 and a default
 * invite message. OnEnter finishes at once. ActionMatchFound handles the match-init result: it
 * removes itself from GameCenter_TBM.ActionMatchFound, then sends success or fail.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions 
{
	[ActionCategory("iOS Game Center")]
	[Tooltip ("Show the default match making menu.")]
	public class showIosMatchMakingUI : FsmStateAction
	{
		[Tooltip("The minimum number of players allowed.")]
		public FsmInt minPlayers;
		[Tooltip("The maximum number of players allowed.")]
		public FsmInt maxPlayers;
		[Tooltip("The text to show.")]
		public FsmString message;

		[Tooltip("Send the following event on succesful game start.")]
		public FsmEvent success;
		[Tooltip("Send the following event on failure.")]
		public FsmEvent fail;
		
		public override void Reset() 
		{

			// These literals are assigned through the implicit conversions to FsmInt and
			// FsmString.
			minPlayers = 2; 
			maxPlayers = 8;
			message = "Come play Tsuro with me!";

			success = null;
			fail = null;
		}
		
		public override void OnEnter()
		{

			Finish ();
		}

		void ActionMatchFound (GK_TBM_MatchInitResult result) {
			
			// The handler unsubscribes first, so one subscription handles at most one result.
			GameCenter_TBM.ActionMatchFound -= ActionMatchFound;

			if(result.IsSucceeded) {
				
				GameCenter_TBM.PrintMatchInfo(result.Match);         
				Fsm.Event(success);
			} else {
				
				// On failure the error message is logged before fail is sent.
				Debug.Log(result.Error.Message);
				Fsm.Event(fail);
			}
			
		}
	}
}
