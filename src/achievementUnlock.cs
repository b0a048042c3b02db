/*
 * Unlocks one achievement by its ID through the shared game-service manager and finishes in the
 * same frame without waiting for a result.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Unlock an achievement.")]
	public class achievementUnlock : FsmStateAction {

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The ID for the Achievement, as defined in UM settings.")]
        public FsmString achievementID;

		public override void Reset(){
			achievementID = null;
		}
		
		public override void OnEnter () {

            // When offline, no unlock is requested and nothing signals the skip; the action
            // finishes regardless.
            if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
            {
                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(achievementID.Value);
            } 
			Finish ();
		}
	}
}
