/*
 * Copies the text form of the manager's current match status into an FSM string and finishes in
 * the same frame, without any matchmaker request.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TBM;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("Gets the state of the current match in the manager.")]
	public class getMatchState : FsmStateAction
	{
		[Tooltip("The TBM Manager.")]		
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;
		
		[UIHint(UIHint.FsmString)]
		[Tooltip("The variable to store the state in.")]
		public FsmString matchState;
		
		public override void Reset()
		{
			manager = null;	
			matchState = null;
		}
			
		public override void OnEnter()
		{
			NativeTurnbasedData tbManager = Fsm.GetOwnerDefaultTarget(manager).GetComponent<NativeTurnbasedData>();
			
			// Needs the manager to hold a current match; the stored value is whatever
			// Status.ToString returns for it.
			matchState.Value = tbManager.currentMatch.Status.ToString();
			
			Finish();
		}
			
		
		
	}
}
