/*
 * Listens for match updates and, for the match the manager holds, copies the new data and turn
 * flag into FSM variables and replaces the manager's current match. Listening ends on the first
 * event it fires, and OnExit detaches the handler otherwise.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using SA.Common.Pattern;
using TBM;
using System.Text;
 
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("Listen for turn updates.")]
	public class listenForUpdates : FsmStateAction 
	{	
		
		[ActionSection("Set Up")]
		[Tooltip("The TBM Manager.")]		
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;
		
		[Tooltip("Listen for the current match in progress only?")]
		public FsmBool currentMatchOnly;

		[ActionSection("Output")]		
		[Tooltip("The new game data from the update.")]
		public FsmString newData;	
		[Tooltip("A bit backwards...")]
		public FsmBool notMyTurn;
		
		[ActionSection("Events")]		
		[Tooltip("Send the following event on an update for the current game.")]		
		public FsmEvent success;		
		[Tooltip("Send the following event on error.")]		
		public FsmEvent error;
		
		public override void Reset()
		{
			manager = null;	
			currentMatchOnly = true;
			newData = null;
			notMyTurn = null;
			success = null;
			error = null;
		}
			
		
		public override void OnEnter()
		{
			Matchmaker.MatchUpdatedEvent+= HandleMatchUpdatedEvent;	
		}

		public override void OnExit()
		{
			Matchmaker.MatchUpdatedEvent-= HandleMatchUpdatedEvent;
		}
		
		
		private void HandleMatchUpdatedEvent (UM_TBM_MatchResult res)
		{
			
			if(res.IsSucceeded)
			{
				// With currentMatchOnly set, successful updates for other matches are skipped and
				// listening continues; without it, the first successful update for any match fires
				// success but leaves newData, notMyTurn and the manager unchanged.
				if(currentMatchOnly.Value)
				{	
					NativeTurnbasedData tbManager = Fsm.GetOwnerDefaultTarget(manager).GetComponent<NativeTurnbasedData>();
				
					if(res.Match.Id == tbManager.currentMatch.Id)
					{
						Debug.Log("Matches match! :)");	
						Matchmaker.MatchUpdatedEvent-= HandleMatchUpdatedEvent;		
						
						newData.Value = System.Text.Encoding.Default.GetString(res.Match.Data);
						// notMyTurn is true when the update says it is not the local player's
						// turn.
						notMyTurn.Value = !res.Match.IsLocalPlayerTurn;
						
							
						// The manager's current match is replaced before ParseGameData is called.
						tbManager.currentMatch = res.Match;
				
						tbManager.ParseGameData();
				
						Fsm.Event(success);
					}
				}
				else
				{
					Matchmaker.MatchUpdatedEvent-= HandleMatchUpdatedEvent;	
					Fsm.Event(success);
				}
			}
			else 
			{
				// A failed update ends listening with error, whatever match it names.
				Matchmaker.MatchUpdatedEvent-= HandleMatchUpdatedEvent;	
				Fsm.Event(error);
			}
	
		}
	}
}
