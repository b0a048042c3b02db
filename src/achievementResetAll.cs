/*
 * Asks the shared game-service manager to reset the player's achievements and finishes straight
 * away, with no connection check and no result event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
	[Tooltip ("Reset all achievements for the player - only works for tester accounts!")]
	public class achievementResetAll : FsmStateAction {
		
		public override void Reset(){

		}
		
		public override void OnEnter () {

            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ResetAchievements();
			Finish ();
		}
	}
}
