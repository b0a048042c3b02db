/*
 * Reveals one hidden achievement by its ID through the shared game-service manager, finishing in
 * the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Reveal a hidden achievement.")]
	public class achievementReveal : FsmStateAction {

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The ID for the Achievement, as defined in UM settings.")]
        public FsmString achievementID;

		public override void Reset(){
			achievementID = null;
		}
		
		public override void OnEnter () {

            // The reveal is requested only when connected; otherwise the action just finishes, and
            // no event tells the state machine that it was skipped.
            if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
            {
                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.RevealAchievement(achievementID.Value);
            }	
			
			Finish ();
		}
	}
}
