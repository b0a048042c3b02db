/*
 * Opens the native leaderboard screen, showing either one board by its ID or the list of all
 * boards, and finishes straight away.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Ultimate Mobile")]
    [Tooltip("Show the leaderboard menu.")]
    public class leaderboardMenu : FsmStateAction
    {


        [UIHint(UIHint.FsmString)]
        [Tooltip("The leaderboard's ID - leave blank to show all.")]
        public FsmString leaderboardID;


        public override void Reset()
        {
            leaderboardID = null;
        }

        public override void OnEnter()
        {

            // Only an exactly empty ID shows all boards; any other value, even whitespace, is
            // passed through as a board ID.
            if (leaderboardID.Value != string.Empty)
            {
                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(leaderboardID.Value);
            }
            else
            {
                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardsUI();
            }
            Finish();
        }
    }
}
