/*
 * Reads how far the player is through one achievement from the shared game-service manager into a
 * float variable, then finishes at once in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Gets the progress of an achievement.")]
	public class achievementGetProgress : FsmStateAction {

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The ID for the Achievement, as defined in UM settings.")]
        public FsmString achievementID;

        [UIHint(UIHint.FsmFloat)]
        [Tooltip ("The variable to store the percentage progress.")]
        public FsmFloat percentage;

		public override void Reset(){
			achievementID = null;
		}
		
		public override void OnEnter () {

            // When not connected the lookup is skipped, so the percentage variable keeps whatever
            // value it held before.
            if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
            {
                percentage.Value = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress(achievementID.Value);
            }	

			Finish ();
		}
	}
}
