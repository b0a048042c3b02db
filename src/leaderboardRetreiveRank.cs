/*
 * Copies the local player's current rank on one leaderboard from the game-service manager into an
 * int variable, finishing in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Get the player's leaderboard rank.")]
	public class leaderboardRetreiveRank : FsmStateAction {

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The leaderboard's ID.")]
        public FsmString leaderboardID;

        [UIHint(UIHint.FsmInt)]
        [Tooltip ("The variable to store the rank in.")]
        public FsmInt rank;

        public override void Reset(){
			leaderboardID = null;
			rank = null;
		}

		public override void OnEnter () {

            // When offline the rank is not read, and the variable keeps its previous value.
            if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
                rank.Value = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore(leaderboardID.Value).Rank;
            }
			
			Finish ();
		}
	}
}
