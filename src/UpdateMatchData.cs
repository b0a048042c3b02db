/*
 * Sends the current game data for a match, either as an ordinary turn or as a final result.
 * Without finishing, it passes the turn to a chosen participant through Matchmaker, or through
 * GooglePlayTBM with no named next player, and waits for that call's turn event. When finishing,
 * it reads the global Win Condition and each player's PlayerData, builds participant outcomes and
 * calls FinishMatch, then waits for an update of gameID. Each handler detaches itself when it
 * fires its event, and OnExit detaches all three.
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
	[Tooltip("TSURO - Update the Data for a match.")]
	public class UpdateMatchData : ArrayListActions
	{	
		[ActionSection("Set Up")]		
		[Tooltip("The TBM Manager.")]		
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;

		[ActionSection("Input")]		
		[Tooltip("The game ID.")]	
		public FsmString gameID;
		[Tooltip("The data.")]	
		public FsmString gameData;	
		[Tooltip("The next player's Index.")]			
		public FsmInt nextPlayerIndex;
		[Tooltip("Are we auto matching?")]			
		public FsmBool automatch;
		[Tooltip("Finish the match?")]			
		public FsmBool finishMatch;	

		[ActionSection("Events")]        
		[Tooltip("Send the following event on succes.")]		
		public FsmEvent success;		
		[Tooltip("Send the following event on failure.")]		
		public FsmEvent fail;		
		
		
		public override void Reset()
		{			
			manager = null;
			gameID = null;
			gameData = null;
			nextPlayerIndex = null;
			automatch = false;
			finishMatch = false;
			success = null;
			fail = null;	

		}
			
		public override void OnEnter()
		{
			Debug.Log("Updating Game: " + gameData.Value);
			// The string is encoded as ASCII, so any character outside that range is sent as '?';
			// listenForUpdates and refreshData decode match data with Encoding.Default.
			byte[] data = System.Text.Encoding.ASCII.GetBytes( gameData.Value );

			// Participants for both turns and results come from the manager's current match, while
			// the ID sent to the matchmaker is gameID.
			UM_TBM_Match match = Fsm.GetOwnerDefaultTarget(manager).GetComponent<NativeTurnbasedData>().currentMatch;
		
			if (!finishMatch.Value)
			{
				Debug.Log("Automatch = " + automatch.Value);
				// The named-turn path needs automatch off and an index below the participant
				// count; with four participants, index 3 goes to Matchmaker.TakeTurn, while index
				// 4, or any index with automatch on, falls through to the GooglePlayTBM call.
				if (!automatch.Value && nextPlayerIndex.Value < match.Participants.Count)
				{
				
					Debug.Log("Next Player Index = " + nextPlayerIndex.Value);
					UM_TBM_Participant turntaker = match.Participants[nextPlayerIndex.Value];
					Matchmaker.TurnEndedEvent += HandleActionTurnEnded;	
					Debug.Log("Updating game with ID : " + gameID.Value);
					Matchmaker.TakeTurn(gameID.Value, data, turntaker);
				}
				else 
				{
					Debug.Log("Sending Automatch Turn!");  
					// This path listens on GooglePlayTBM's own turn event rather than
					// Matchmaker's, and passes an empty string where a next participant would go.
					GooglePlayTBM.ActionMatchTurnFinished += GPTurnFinsihed;
					GooglePlayTBM.Instance.TakeTrun(gameID.Value,data,string.Empty);
				}

			}
			else 
			{
				// MatchUpdated is attached before the outcomes are built, so the reply to the
				// FinishMatch call at the end of this branch is caught.
				Matchmaker.MatchUpdatedEvent += MatchUpdated;	
				Debug.Log("Ending game with ID : " + gameID.Value);
				List<UM_TMB_ParticipantResult> participantResults = new List<UM_TMB_ParticipantResult>();
				// Only the values 'Last', 'Longest' and 'Most' add results; any other value leaves
				// the list empty when FinishMatch is called.
				string winCondition = FsmVariables.GlobalVariables.FindFsmString("Win Condition").Value;
				GameObject player_manager = GameObject.Find("Game Manager");
				// Points proxy at the 'Players' array list on the object named 'Game Manager';
				// every entry is then cast to GameObject and read through its PlayerData.
				SetUpArrayListProxyPointer(player_manager,"Players");
				
				// 'Last' scores by who is still alive: none alive ties every match participant,
				// exactly one alive wins and the rest lose, and several alive all tie while the
				// eliminated lose. With four players and two alive, the result is two TIED and two
				// LOST.
				if(winCondition == "Last")
				{	
					int alive = 0;	
					
					// Count the Alive
					for(int i=0; i < proxy.arrayList.Count; i++)
					{
						PlayerData data_holder = (proxy.arrayList[i] as GameObject).GetComponent<PlayerData>();
							if(data_holder.Alive == true)
							{
								alive += 1;
							}	
						
					}
					
					
					
					// If no one is left alive, the match is a tie
					
					if(alive == 0)
					{
						for(int i = 0; i < match.Participants.Count; ++i)
						{

							UM_TMB_ParticipantResult tiedParticipant = new UM_TMB_ParticipantResult(match.Participants[i].Id, UM_TBM_Outcome.TIED);
							participantResults.Add(tiedParticipant);
						
						}
					}
					
					if(alive == 1)
					{
						

							// With one survivor, the alive player is scored WON and the rest LOST.
							for(int i=0; i < proxy.arrayList.Count; i++)
							{

								UM_TMB_ParticipantResult participant = null;
								string participantID = string.Empty;
						
								PlayerData data_holder = (proxy.arrayList[i] as GameObject).GetComponent<PlayerData>();
								string storedID = data_holder.PlayerID;
							
								// A stored ID not starting with 'auto' is matched against each
								// participant's player ID to find the participant ID, so it must
								// belong to some participant; an 'auto' ID instead yields its last
								// three characters. Every stored ID needs at least four characters
								// for the prefix check, and the same mapping repeats in each
								// scoring loop below.
								if(storedID.Substring(0,4) != "auto")
								{
									int index_pid = match.Participants.FindIndex(x => x.Playerid == storedID);
									participantID = match.Participants[index_pid].Id;
								}
								else	
								{
									var getID = storedID.Split(',');
									participantID = getID[2];
									// For a stored ID of length 10, Substring(7) gives the
									// characters at positions 7, 8 and 9.
									participantID = storedID.Substring(storedID.Length-3);
									Debug.Log("Participant ID = " + participantID);
								}
						
								if(data_holder.Alive) 
								{		
									participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.WON);
								}
								else
								{
									participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.LOST);
								}
								
								 participantResults.Add(participant);
							}
					}
					
					if(alive > 1)
					{
						for(int i=0; i < proxy.arrayList.Count; i++)
						{
							UM_TMB_ParticipantResult participant = null;
							string participantID = string.Empty;
						
							PlayerData data_holder = (proxy.arrayList[i] as GameObject).GetComponent<PlayerData>();
							string storedID = data_holder.PlayerID;
							
							if(storedID.Substring(0,4) != "auto")
							{
									int index_pid = match.Participants.FindIndex(x => x.Playerid == storedID);
									participantID = match.Participants[index_pid].Id;
							}
							else	
							{
									var getID = storedID.Split(',');
									participantID = getID[2];
									participantID = storedID.Substring(storedID.Length-3);
									Debug.Log("Participant ID = " + participantID);
							}
							
							if(data_holder.Alive)
							{
								participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.TIED);
							}
							else
							{	
								participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.LOST);
							}
							
							 participantResults.Add(participant);
						}
					}
				}
				
				// 'Longest' compares each player's path Length, read as a float from the FSM on
				// PlayerData.PlayerPath and rounded to an int, against the first player's rounded
				// Length; highest counts the first player plus every later one with the same
				// value.
				if (winCondition == "Longest")
				{
					int highest = 1;
					
					GameObject bench_player = proxy.arrayList[0] as GameObject;
					int benchMark = (int) Mathf.Round(bench_player.GetComponent<PlayerData>().PlayerPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value);

					// Lengths 12.4, 11.6 and 9.0 round to 12, 12 and 9, so highest ends at 2 and
					// the tie branch below gives TIED, TIED, LOST.
					for(int i=1; i < proxy.arrayList.Count; i++)
					{
						GameObject player_data = proxy.arrayList[i] as GameObject;
						int current = (int) Mathf.Round(player_data.GetComponent<PlayerData>().PlayerPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value);
						
						if(current == benchMark) {
							highest += 1;
						}
					}
					
					// When no later player equals the first, entry 0 is scored WON and every other
					// LOST without comparing their lengths. This loop runs to the match's
					// participant count but reads proxy entries by the same index, so the proxy
					// list needs at least that many entries.
					if(highest == 1) {	
					
						for(int i=0; i < match.Participants.Count; ++i)
						{
								UM_TMB_ParticipantResult participant = null;
								string participantID = string.Empty;
						
								string storedID = (proxy.arrayList[i] as GameObject).GetComponent<PlayerData>().PlayerID;
							
								if(storedID.Substring(0,4) != "auto")
								{
									int index_pid = match.Participants.FindIndex(x => x.Playerid == storedID);
									participantID = match.Participants[index_pid].Id;
								}
								else	
								{
									var getID = storedID.Split(',');
									participantID = getID[2];
									participantID = storedID.Substring(storedID.Length-3);
									Debug.Log("Participant ID = " + participantID);
								}
							
							if(i == 0) {
								
								participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.WON);
							}
							else
							{	
								participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.LOST);
							}
							participantResults.Add(participant);
						}
					}
					
					// Here each player equal to the first player's rounded Length is TIED and any
					// other length is LOST.
					if(highest > 1)
					{
						for(int i=0; i < proxy.arrayList.Count; ++i)
						{
							UM_TMB_ParticipantResult participant = null;
							string participantID = string.Empty;
						
							PlayerData data_holder = (proxy.arrayList[i] as GameObject).GetComponent<PlayerData>();
							string storedID = data_holder.PlayerID;
							
							if(storedID.Substring(0,4) != "auto")
							{
									int index_pid = match.Participants.FindIndex(x => x.Playerid == storedID);
									participantID = match.Participants[index_pid].Id;
							}
							else	
							{
									var getID = storedID.Split(',');
									participantID = getID[2];
									participantID = storedID.Substring(storedID.Length-3);
									Debug.Log("Participant ID = " + participantID);
							}
							
							if((int) Mathf.Round(data_holder.PlayerPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value) == benchMark)
							{
								
								participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.TIED);
							}
							else
							{	
								participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.LOST);
							}
							
							 participantResults.Add(participant);
						}
					}
				}
				
				// 'Most' follows the same pattern as 'Longest' with PlayerData.Loops as the
				// integer score: the first player's count is the benchmark, highest counts how
				// many players share it, and a count of one makes entry 0 the winner.
				if (winCondition == "Most")
				{
					int highest = 1;
					
					GameObject bench_player = proxy.arrayList[0] as GameObject;
					int benchMark = bench_player.GetComponent<PlayerData>().Loops;

					for(int i=1; i < proxy.arrayList.Count; i++)
					{
						PlayerData player_data = (proxy.arrayList[i] as GameObject).GetComponent<PlayerData>();
						int current = player_data.Loops;
						
						if(current == benchMark)
						{
							highest += 1;
						}
					}
					
					if(highest == 1) 
					{
						
						for(int i=0; i < proxy.arrayList.Count; ++i)
						{
							UM_TMB_ParticipantResult participant = null;
							string participantID = string.Empty;
							
							PlayerData data_holder = (proxy.arrayList[i] as GameObject).GetComponent<PlayerData>();
							string storedID = data_holder.PlayerID;
							
							if(storedID.Substring(0,4) != "auto")
							{
									int index_pid = match.Participants.FindIndex(x => x.Playerid == storedID);
									participantID = match.Participants[index_pid].Id;
							}
							else	
							{
									var getID = storedID.Split(',');
									participantID = getID[2];
									participantID = storedID.Substring(storedID.Length-3);
									Debug.Log("Participant ID = " + participantID);
							}
							
							if(i == 0) 
							{
								participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.WON);
								Debug.Log("Setting Player " + i +" with ID of " + participantID + " as winner");
							}
							else
							{	
								participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.LOST);
								Debug.Log("Setting Player " + i +" with ID of " + participantID + " as loser");
							}
							
							participantResults.Add(participant);
						}
					}
					
					else // More than one player shares the first player's loop count.
				
					{
						for(int i=0; i < proxy.arrayList.Count; ++i)
						{
							UM_TMB_ParticipantResult participant = null;
							string participantID = string.Empty;
						
							PlayerData data_holder = (proxy.arrayList[i] as GameObject).GetComponent<PlayerData>();
							string storedID = data_holder.PlayerID;
							
							if(storedID.Substring(0,4) != "auto")
							{
									int index_pid = match.Participants.FindIndex(x => x.Playerid == storedID);
									participantID = match.Participants[index_pid].Id;
							}
							else	
							{
									var getID = storedID.Split(',');
									participantID = getID[2];
									participantID = storedID.Substring(storedID.Length-3);
									Debug.Log("Participant ID = " + participantID);
							}
							
							// Loop counts 3, 3 and 1 give highest 2 and the outcomes TIED, TIED,
							// LOST.
							if(data_holder.Loops == benchMark) 
							{
								
								participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.TIED);
							}
							else
							{	
								participant = new UM_TMB_ParticipantResult(participantID, UM_TBM_Outcome.LOST);
							}
							
							 participantResults.Add(participant);
						}
						
					}

				}

				Matchmaker.FinishMatch(gameID.Value, data, participantResults.ToArray());
			}
		}

		/// <summary>
		/// Detaches all three handlers, since which one OnEnter attached depends on finishMatch and
		/// automatch, and a state left before its reply should not react to it later.
		/// </summary>
		public override void OnExit()
		{
			Matchmaker.TurnEndedEvent -= HandleActionTurnEnded;
			GooglePlayTBM.ActionMatchTurnFinished -= GPTurnFinsihed;
			Matchmaker.MatchUpdatedEvent -= MatchUpdated;
		}
		
		
		/// <summary>
		/// Fires success or fail on the first turn-ended result without checking which match it
		/// belongs to, and detaches itself before doing so.
		/// </summary>
		public void HandleActionTurnEnded (UM_TBM_MatchResult res)
		{
			Matchmaker.TurnEndedEvent -= HandleActionTurnEnded;
			if(res.IsSucceeded)
			{
				Fsm.Event(success);
			}
			else
			{	
				Fsm.Event(fail);
			}
		}
		
		
		/// <summary>
		/// Only a result whose match ID equals gameID ends the wait; results for other matches keep
		/// the handler attached, though a successful one is logged.
		/// </summary>
		public void MatchUpdated(UM_TBM_MatchResult res)
		{	
		
			if(res.IsSucceeded)
			{	
				Debug.Log("Current Match = " + gameID.Value);
				Debug.Log("Match Updated = " + res.Match.Id);
				
				if(res.Match.Id == gameID.Value)
				{
					Matchmaker.MatchUpdatedEvent -= MatchUpdated;
					Fsm.Event(success);	
				}		
			}
			
			else
			{
				if(res.Match.Id == gameID.Value)
				{
					Matchmaker.MatchUpdatedEvent -= MatchUpdated;
					Fsm.Event(fail);	
				}	
			}
			
		}
	
		/// <summary>
		/// Same rule as MatchUpdated, applied to GooglePlayTBM's turn-finished result on the
		/// automatch path.
		/// </summary>
		public void GPTurnFinsihed(GP_TBM_UpdateMatchResult res)
		{

			if(res.IsSucceeded)
			{	
				Debug.Log("Current Match = " + gameID.Value);
				Debug.Log("Match Updated = " + res.Match.Id);
				
				if(res.Match.Id == gameID.Value)
				{
					GooglePlayTBM.ActionMatchTurnFinished -= GPTurnFinsihed;
					Fsm.Event(success);	
				}		
			}
			
			else
			{
				if(res.Match.Id == gameID.Value)
				{
					GooglePlayTBM.ActionMatchTurnFinished -= GPTurnFinsihed;
					Fsm.Event(fail);	
				}	
			}
		}
	}
}
