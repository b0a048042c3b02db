/*
 * Builds one result per participant of the manager's current match, sends them with the match's
 * data to FinishMatch, and then waits for an update of that match. MatchUpdated is attached in
 * OnEnter before the request goes out and turns the reply into the success or fail event,
 * detaching itself at that point; OnExit detaches it if the state ends earlier.
 */
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TBM;
using SA.Common.Pattern;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Ends the current match after another player declined. Every DECLINED participant is FORFEIT,
	/// and every other one, the local player included, is WON.
	/// </summary>
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("If another player has foreit the match, this will end it.")]
	public class ForfeitOutOfTurn : ArrayListActions
	{	
		[ActionSection("Set Up")]		
		[Tooltip("The TBM Manager.")]		
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;
		
		[ActionSection("Events")]        
		[Tooltip("Send the following event on succes.")]		
		public FsmEvent success;		
		[Tooltip("Send the following event on failure.")]		
		public FsmEvent fail;		
		
		
		public override void Reset()
		{			
			manager = null;		
			success = null;
			fail = null;	

		}
			
		public override void OnEnter()
		{
			Matchmaker.MatchUpdatedEvent += MatchUpdated;	
			
			UM_TBM_Match match = Fsm.GetOwnerDefaultTarget(manager).GetComponent<NativeTurnbasedData>().currentMatch;
			
			string pid = match.LocalParticipant.Playerid;
			
			Debug.Log("Forfeiting game with ID : " + match.Id);
				
			List<UM_TMB_ParticipantResult> participantResults = new List<UM_TMB_ParticipantResult>();
			
			// Results use the participant ID, and only the DECLINED status decides the outcome, so
			// a match where nobody declined ends with every participant WON.
			for(int i = 0; i < match.Participants.Count; ++i)
			{
				UM_TMB_ParticipantResult participant;
				
				// Four participants with one DECLINED give one FORFEIT and three WON.
				if(match.Participants[i].Status == UM_TBM_ParticipantStatus.DECLINED)
				{
					
					participant = new UM_TMB_ParticipantResult(match.Participants[i].Id, UM_TBM_Outcome.FORFEIT);
				}
				else
				{
					 participant = new UM_TMB_ParticipantResult(match.Participants[i].Id, UM_TBM_Outcome.WON);
				}
				
				 participantResults.Add(participant);
			}
			
			Matchmaker.FinishMatch(match.Id, match.Data, participantResults.ToArray());
		}

		public override void OnExit()
		{
			Matchmaker.MatchUpdatedEvent -= MatchUpdated;
		}
		
		
		/// <summary>
		/// Only a result whose match ID equals the manager's current match ID ends the wait,
		/// whether it succeeded or failed; results for other matches leave the handler attached,
		/// though a successful one is still logged.
		/// </summary>
		public void MatchUpdated(UM_TBM_MatchResult res)
		{
			string currentMatchID = Fsm.GetOwnerDefaultTarget(manager).GetComponent<NativeTurnbasedData>().currentMatch.Id;
			
			if(res.IsSucceeded)
			{	
				Debug.Log("Current Match = " + currentMatchID);
				Debug.Log("Match Updated = " + res.Match.Id);
				
				if(res.Match.Id == currentMatchID)
				{
					Matchmaker.MatchUpdatedEvent -= MatchUpdated;
					Fsm.Event(success);	
				}		
			}
			
			else
			{
				if(res.Match.Id == currentMatchID)
				{
					Matchmaker.MatchUpdatedEvent -= MatchUpdated;
					Fsm.Event(fail);	
				}	
			}
		}
	}
}
