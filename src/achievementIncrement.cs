/*
 * Adds progress to one achievement through the shared game-service manager and finishes in the
 * same frame without waiting for any reply.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Icrement an achievement.")]
	public class achievementIncrement : FsmStateAction {

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The ID for the Achievement, as defined in UM settings.")]
        public FsmString achievementID;

        [UIHint(UIHint.FsmFloat)]
        [Tooltip ("The percentage of the achievement to increment by.")]
        public FsmFloat percentage;

		public override void Reset(){
			achievementID = null;
		}
		
		public override void OnEnter () {

            // Without a connected state no increment is requested, and the action still finishes,
            // so the state machine moves on either way.
            if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
            {
                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(achievementID.Value, percentage.Value);
            }	

			Finish ();
		}
	}
}
