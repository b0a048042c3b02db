/*
 * Ends the manager's current match with the local player scored FORFEIT and every other
 * participant WON, then waits for the matchmaker to report an update for that match. OnEnter
 * attaches MatchUpdated before calling FinishMatch, and MatchUpdated turns the reply into the
 * success or fail event. The handler detaches itself once it sees the current match, and OnExit
 * detaches it if the state is left first.
 */
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TBM;
using SA.Common.Pattern;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("Sets a forfeit and closes the current game in the manager.")]
	public class ForfeitCurrentMatch : ArrayListActions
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
			
			// Participants are compared by player ID but reported by participant ID; with three
			// participants, the local one gets FORFEIT and the other two WON.
			for(int i = 0; i < match.Participants.Count; ++i)
			{
				
				if(match.Participants[i].Playerid == pid)
				{
					
					UM_TMB_ParticipantResult forfeitingPart = new UM_TMB_ParticipantResult(match.Participants[i].Id, UM_TBM_Outcome.FORFEIT);
					participantResults.Add(forfeitingPart);
				}
				else
				{
					
					UM_TMB_ParticipantResult wonParticipant = new UM_TMB_ParticipantResult(match.Participants[i].Id, UM_TBM_Outcome.WON);
					participantResults.Add(wonParticipant);
				}
				
				
			}
			
			Matchmaker.FinishMatch(match.Id, match.Data, participantResults.ToArray());
		}

		public override void OnExit()
		{
			Matchmaker.MatchUpdatedEvent -= MatchUpdated;
		}
		
		
		/// <summary>
		/// Updates for any other match are ignored and leave the handler attached; the current
		/// match ID is read from the manager again on every call.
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
