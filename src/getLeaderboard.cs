/*
 * Loads a player-centred, all-time, social leaderboard and copies its entries into three parallel
 * array lists on a chosen object: scores, names and player IDs. OnEnter stores the local player's
 * ID, subscribes to the manager's scores-loaded event and starts the load without finishing. The
 * handler fills the lists and sends success, or it logs the error and sends fail. The handler and
 * OnExit both unsubscribe.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Get a player centered leaderboard.")]
	public class getLeaderBoard : ArrayListActions {

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The leaderboard's ID.")]
        public FsmString leaderboardID;

        [UIHint(UIHint.FsmInt)]
        [Tooltip ("The number of scores you want.")]
        public FsmInt Size;

        /// <summary>
        /// The three list names below are looked up on this object; before each clear or add,
        /// SetUpArrayListProxyPointer re-aims the inherited proxy at one named list.
        /// </summary>
        [Tooltip ("The gmae object holding the data arrays.")]
        public FsmGameObject dataOwner;

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The array to store the scores in.")]
        public FsmString scores;

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The array to store the names in.")]
        public FsmString names;

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The array to store the IDs in.")]
        public FsmString IDs;

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The array to store the local player's ID.")]
        public FsmString localID;

        [Tooltip ("Send the following event on succesful game start.")]
        public FsmEvent success;

        [Tooltip ("Send the following event on failure.")]
        public FsmEvent fail;

        public override void Reset(){
			leaderboardID = null;
            // Defaults to eight, and the value is passed through as the number of scores to load.
            Size = 8;
            dataOwner = null;
            scores = null;
            names = null;
            IDs = null;
			localID = null;
			success = null;
			fail = null;
            
        }

		public override void OnEnter () {

            // The local ID is read from the current player before the request, and this action
            // does no connection check of its own.
            localID.Value = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.PlayerId;

            UM_GameServiceManager.ActionScoresListLoaded += getBoard;
            // There is no Finish here: the state waits for getBoard to send success or fail.
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.LoadPlayerCenteredScores(leaderboardID.Value,Size.Value, UM_TimeSpan.ALL_TIME, UM_CollectionType.SOCIAL);
			

        }

        public override void OnExit()
        {
            UM_GameServiceManager.ActionScoresListLoaded -= getBoard;
        }

        public void getBoard(UM_LeaderboardResult board) {

            UM_GameServiceManager.ActionScoresListLoaded -= getBoard;

            if (board.IsSucceeded) {

                // All three lists are cleared first, so a repeat load replaces the earlier entries
                // instead of adding to them.
                SetUpArrayListProxyPointer(dataOwner.Value, scores.Value);
                proxy.arrayList.Clear();

                SetUpArrayListProxyPointer(dataOwner.Value, names.Value);
                proxy.arrayList.Clear();

                SetUpArrayListProxyPointer(dataOwner.Value, IDs.Value);
                proxy.arrayList.Clear();

                for (int i = 0; i < board.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.SOCIAL).Count; i++)
                {
                    // LongScore is narrowed to int. An entry whose int value is negative is left
                    // out of all three lists, so a given index still refers to the same player in
                    // each list.
                    var score = (int)board.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.SOCIAL)[i].LongScore;
                    if (score >= 0)
                    {
                        //Append score
                        var name = board.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.SOCIAL)[i].Player.Name;
                        var playerId = board.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.SOCIAL)[i].Player.PlayerId;

                        Debug.Log("Player " + i + ", Score: " + score + ", Name: " + name + ", ID: " + playerId);

                        // The proxy is re-aimed before each Add because one proxy field serves all
                        // three lists.
                        SetUpArrayListProxyPointer(dataOwner.Value, scores.Value);
                        proxy.arrayList.Add(score);

                        SetUpArrayListProxyPointer(dataOwner.Value, names.Value);
                        proxy.arrayList.Add(name);

                        SetUpArrayListProxyPointer(dataOwner.Value, IDs.Value);
                        proxy.arrayList.Add(playerId);
                    }
                }

                // Success is sent even when no entries were added.
                Fsm.Event(success);
            } else
            {
                Debug.Log("Score Board Fail: " + board.Error.Description);
                Fsm.Event(fail);
            }



        }
	}
}
