/*
 * Copies the local player's score on one leaderboard from the game-service manager into an int
 * variable, finishing in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Get the player's leaderboard score.")]
	public class leaderboardRetreiveScore : FsmStateAction {

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The leaderboard's ID.")]
        public FsmString leaderboardID;

        [UIHint(UIHint.FsmInt)]
        [Tooltip ("The variable to store the score in.")]
        public FsmInt score;

        public override void Reset(){
			leaderboardID = null;
			score = null;
		}

		public override void OnEnter () {
			// The score is zeroed first, so it reads 0 rather than an old value when the player is
			// offline or the lookup throws.
			score.Value = 0;

				try {

                    if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
                        // LongScore is narrowed to int.
                        score.Value = (int)SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore(leaderboardID.Value).LongScore;
                    }

				} catch {
					Debug.Log("Retrieve Score Failed!");
				}           
			
			Finish ();
		}
	}
}
