/*
 * Gets the local player's all-time social score by loading a player-centred page of the
 * leaderboard and looking the player up by ID in the result. When not connected it finishes at
 * once. Otherwise it waits for the scores-loaded event, whose handler writes the score and then
 * finishes. OnExit detaches the handler if the state is left before the reply.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Get the player's leaderboard score using an advanced technique.")]
	public class leaderboardAdvancedRetreiveScore : FsmStateAction {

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

            if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {

                UM_GameServiceManager.ActionScoresListLoaded += getPlayerScore;


                // A fixed page of eight scores around the player is requested.
                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.LoadPlayerCenteredScores(leaderboardID.Value,8, UM_TimeSpan.ALL_TIME, UM_CollectionType.SOCIAL);

            } else {
                Finish();
            }
		}

        public override void OnExit()
        {
            UM_GameServiceManager.ActionScoresListLoaded -= getPlayerScore;
        }

        public void getPlayerScore(UM_LeaderboardResult board){

            UM_GameServiceManager.ActionScoresListLoaded -= getPlayerScore;

            string local_id = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.PlayerId;
            // LongScore is narrowed to int before it is stored.
            score.Value = (int)board.Leaderboard.GetScoreByPlayerId(local_id,UM_TimeSpan.ALL_TIME,UM_CollectionType.SOCIAL).LongScore;

            Finish();
        }
	}
}
