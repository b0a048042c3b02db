/*
 * Asks the matchmaker for the match list and, when it arrives, writes a match count and an
 * invitation count into FSM variables. The state finishes only inside HandleMatchesLoaded, so it
 * waits for the reply; OnExit detaches the handler if the state is left first.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using SA.Common.Pattern;
using TBM;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("Get the number of games in progress.")]
	public class countGames : FsmStateAction
	{			
		
		[UIHint(UIHint.FsmBool)]
		[Tooltip("Only count matches where it is my turn?")]			
		public FsmBool myTurnOnly;
		
		[UIHint(UIHint.FsmInt)]
		[Tooltip("The variable to dump the count into.")]			
		public FsmInt matches;
		
		[UIHint(UIHint.FsmInt)]
		[Tooltip("The variable to dump the count into.")]			
		public FsmInt invitations;

		public override void Reset()
		{			
			myTurnOnly = true;
			matches = null;
			invitations = null;
		}
			
		
		public override void OnEnter()
		{
			Matchmaker.MatchesListLoadedEvent += HandleMatchesLoaded;
			Matchmaker.LoadMatchesInfo();
		
		}

		public override void OnExit()
		{
			Matchmaker.MatchesListLoadedEvent -= HandleMatchesLoaded;
		}
		
		
		
		
		
		private void HandleMatchesLoaded (UM_TBM_MatchesLoadResult res)
		{

			Matchmaker.MatchesListLoadedEvent -= HandleMatchesLoaded;
			
			
			if(res.IsSucceeded)
			{	
			
				// With five matches of which two are the local player's turn, matches becomes 2
				// when myTurnOnly is set and 5 otherwise; invitations gets the full count either
				// way.
				if(myTurnOnly.Value)
				{	
					
					int turnCount = 0;
					
					for(int i = 0; i < res.Matches.Count; i++)
					{
						if(res.Matches[i].IsLocalPlayerTurn)
						{
							turnCount += 1;
						}
					}
					
					matches.Value = turnCount;
					invitations.Value = res.Invitations.Count;
				}
				
				else
				{	
				
					matches.Value = res.Matches.Count;
					invitations.Value = res.Invitations.Count;
					
				}
			
			}
			else 
			{	
				
				matches.Value = 0;
				invitations.Value = 0;
				
			}
			
			Finish();
			
		}
	}
}
