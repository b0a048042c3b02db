/*
 * Group action that finishes on entry. Reset clears its Group variable to null.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions 
{
	[ActionCategory("Game Center Multiplayer")]
	[Tooltip ("Set the player's group.")]
	public class setPlayerGroup : FsmStateAction
	{
		[Tooltip("The gropu to set.")]
		[UIHint(UIHint.FsmString)]
		public FsmInt Group;

		public override void Reset() 
		{
			
			Group = null;
			
		}
		
		public override void OnEnter()
		{
			Finish ();
		}
	}
}
