/*
 * Loads one match by ID and, on success, stores its decoded data and turn flag in FSM variables
 * and makes it the manager's current match. The handler detaches itself on the first
 * MatchLoadedEvent, and OnExit detaches it if the state is left first.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using SA.Common.Pattern;
using TBM;
using System.Text;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("Gets fresh data for a given match.")]
	public class refreshData : FsmStateAction 
	{	
		[Tooltip("The TBM Manager.")]		
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;
		
		[UIHint(UIHint.FsmString)]
		[Tooltip("The Match ID to poll.")]
		public FsmString matchID;
		
		[UIHint(UIHint.FsmString)]
		[Tooltip("The variable in which to store the new data.")]
		public FsmString matchData;
		
		[Tooltip("A bit backwards...")]
		public FsmBool notMyTurn;
		
		[Tooltip("Send the following event on success.")]		
		public FsmEvent success;		
		[Tooltip("Send the following event on failure.")]		
		public FsmEvent fail;
		
		public override void Reset()
		{
			manager = null;	
			matchID = null;
			matchData = null;	
			notMyTurn = null;	
			success = null;
			fail = null;
		}
			
		
		public override void OnEnter()
		{
			Matchmaker.MatchLoadedEvent += HandleMatchLoadedEvent;	
			Matchmaker.LoadMatch(matchID.Value);
		}

		public override void OnExit()
		{
			Matchmaker.MatchLoadedEvent -= HandleMatchLoadedEvent;
		}
		
		private void HandleMatchLoadedEvent (UM_TBM_MatchResult res)
		{
			// The first load result is taken without comparing its match ID to matchID.
			Matchmaker.MatchLoadedEvent -= HandleMatchLoadedEvent;
			
			
			if(res.IsSucceeded)
			{
			
				// Bytes are decoded with Encoding.Default, the same way listenForUpdates reads
				// match data.
				matchData.Value = System.Text.Encoding.Default.GetString(res.Match.Data);
			
				NativeTurnbasedData tbManager = Fsm.GetOwnerDefaultTarget(manager).GetComponent<NativeTurnbasedData>();
			
				notMyTurn.Value = !res.Match.IsLocalPlayerTurn;
				
				tbManager.currentMatch = res.Match;
				
				tbManager.ParseGameData();
				
				Fsm.Event(success);
			}
			else 
			{
				
				// On failure the outputs and the manager's current match keep their previous
				// values.
				Fsm.Event(fail);
			}
	
		}
	}
}
