/*
 * Waits for one match-list change notification and turns it into the update event. The handler
 * detaches itself on the first notification, so catching a later change needs the state entered
 * again, and OnExit detaches it if the state is left before any arrives.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using SA.Common.Pattern;
using TBM;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("Listen for match list  updates.")]
	public class listenForMatchListUpdates : FsmStateAction 
	{	
		
	
		[ActionSection("Events")]		
		[Tooltip("Send the following event on an update.")]		
		public FsmEvent update;
				
		public override void Reset()
		{
			update = null;
		}
			
		
		public override void OnEnter()
		{
			Matchmaker.MatchesListUpdated += HandleMatchesListUpdated;
		}

		public override void OnExit()
		{
			Matchmaker.MatchesListUpdated -= HandleMatchesListUpdated;
		}

	
		
		private void HandleMatchesListUpdated ()
		{
		
			Matchmaker.MatchesListUpdated -= HandleMatchesListUpdated;
			Fsm.Event(update);
		}
	}
}
