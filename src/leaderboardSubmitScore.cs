/*
 * Submits an int score to one leaderboard when the game service is connected, logging where the
 * call came from. It finishes in the same frame even if an exception is caught.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Submit a score.")]
	public class leaderboardSubmitScore : FsmStateAction {

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The leaderboard's ID.")]
        public FsmString leaderboardID;

        [UIHint(UIHint.FsmInt)]
        [Tooltip ("The score value.")]
        public FsmInt score;

        public override void Reset(){
			leaderboardID = null;
			score = null;
		}

		public override void OnEnter () {

            try
            {
                // Logs the owning object, the FSM and the active state, so each submission can be
                // traced to its caller.
                Debug.Log("Game Object: " + Fsm.GameObjectName + "\nFsm: " + Fsm.Name + "\nState: " + Fsm.ActiveStateName);
                Debug.Log("Board ID: " + leaderboardID.Value + "\nScore: " + score.Value);

                if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
                {
                    // The int score is widened to long for the submit call, so every int value
                    // passes through unchanged.
                    SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore(leaderboardID.Value, ((long)score.Value));
                }
            } catch {
                Debug.Log("Error submitting score");
            }
			Finish ();
		}
	}
}
