/*
 * Passes the FSM integer to Matchmaker.SetGroup and finishes at once; Reset makes 0 the default
 * group.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TBM;



namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("Sets the player's group for match making.")]
	public class setGroup : FsmStateAction
	{		
		[ActionSection("Set Up")]		
		[Tooltip("The group number - 0 to reset.")]	
		public FsmInt group;
		
		public override void Reset()
		{	
			group = 0;
		}								
		
		public override void OnEnter()
		{
			Matchmaker.SetGroup(group.Value);
			Finish();
		}
		
	}
}
