/*
 * Opens the achievements screen through the shared game-service manager and finishes straight
 * away, with no connection check and no event sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
	[Tooltip ("Show the achievements menu.")]
	public class achievementMenu : FsmStateAction {
		
		public override void Reset(){

		}
		
		public override void OnEnter () {

            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
			Finish ();
		}
	}
}
