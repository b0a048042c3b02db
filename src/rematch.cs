/*
 * Requests a rematch of the given match and, when the new match is reported, stores it as the
 * manager's current match and sends success, or logs the error and sends fail. The manager is
 * given as a GameObject variable, and its NativeTurnbasedData is kept in TBData for the handler.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TBM;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("Initiates a rematch.")]
	public class rematch: FsmStateAction
	{
		[Tooltip("The TBM Manager.")]		
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmGameObject manager;
			
		[UIHint(UIHint.FsmString)]
		[Tooltip("The Id of the match to rematch.")]
		public FsmString matchID;
		
		[Tooltip("Send the following event on succesful game start.")]
		public FsmEvent success;		
		[Tooltip("Send the following event on failure.")]		
		public FsmEvent fail;
		
		
		private NativeTurnbasedData TBData;

		public override void Reset()
		{
			manager = null;
			matchID = null;
			success = null;
			fail = null;
		}	
		
		public override void OnEnter()
		{	
				TBData = manager.Value.GetComponent<NativeTurnbasedData>();
					
				// Detached first, so entering again before the reply still attaches the handler once.
				Matchmaker.MatchFoundEvent -= ActionRematchFound;
				Matchmaker.MatchFoundEvent += ActionRematchFound;
				Debug.Log("Manager: " + TBData.gameObject.name);
				Debug.Log("Rematching: " + matchID.Value);
				Matchmaker.Rematch(matchID.Value);
				// Finish runs right after the request, so the state does not wait; the result
				// events come later from ActionRematchFound.
				Finish();
		}
		
		
		private void ActionRematchFound(UM_TBM_MatchResult res)
		{
			
			// Detaches on the first MatchFoundEvent, whatever match it reports.
			Matchmaker.MatchFoundEvent -= ActionRematchFound;
			
			if(res.IsSucceeded)
			{	
				Debug.Log("Rematch ID: " + res.Match.Id);
				
				TBData.currentMatch = res.Match;
				
				TBData.ParseGameData();
				
				
				Fsm.Event(success);	
				
			}
			
			else
			{
				Debug.Log(res.Error.Description);
				Fsm.Event(fail);	
				
			}
			
		}
		
		
	}
}
