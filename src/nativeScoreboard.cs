/*
 * Loads a player-centred page of a Google Play leaderboard and writes up to boardSize entries into
 * three parallel array lists on the owner: scores, first names and picture URLs. It also records
 * the player's index in playerRef. OnEnter checks the connection, picks the social or public
 * collection, subscribes and requests the load. The handler fetches the loaded board and calls
 * dumpScores, which fills the lists and sends success. A failed load, or no connection, sends
 * failed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Retrieves and sorts data from the Native Scoreboard")]
	public class nativeScoreboard : ArrayListActions {

        /// <summary>
        /// Each list named below is looked up on this owner through the base type's
        /// SetUpArrayListProxyPointer, and any write is skipped when that call returns false.
        /// </summary>
        [RequiredField]
		[CheckForComponent(typeof(PlayMakerArrayListProxy))]
		public FsmOwnerDefault theOwner;

        /// <summary>
        /// This ID is both the board requested and the board read back after loading.
        /// </summary>
        [UIHint(UIHint.FsmString)]
        [Tooltip ("The Android ID for the scoreboard")]
        [ActionSection("Options")]
        public FsmString androidBoard = "YOUR_ANDROID_LEADERBOARD_ID";

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The IOS ID for the scoreboard")]
        public FsmString IOSBoard = "YOUR_IOS_LEADERBOARD_ID";

        [UIHint(UIHint.FsmInt)]
        [Tooltip ("Get scores of all App Users. Max 100 results")]
        public FsmInt numberOfScores = 100;

        /// <summary>
        /// Sets the page size requested and the number of ranks dumpScores walks, so it also caps
        /// each list's length.
        /// </summary>
        [Tooltip ("Get number of scores to return")]
        public FsmInt boardSize = 8;

        /// <summary>
        /// True requests the social collection, and false requests the public one.
        /// </summary>
        [UIHint(UIHint.FsmBool)]
        [Tooltip ("Get just friends? Or everybody?")]
        public FsmBool friendsOnly = true;

        /// <summary>
        /// The all-time span, used both for the request and for every lookup on the loaded board.
        /// </summary>
        GPBoardTimeSpan displayTime = GPBoardTimeSpan.ALL_TIME;

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The array ref. in which to store the scores")]
        [ActionSection("Arrays")]
        public FsmString scoreArray;

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The array ref. in which to store the player names")]
        public FsmString nameArray;

        [UIHint(UIHint.FsmString)]
        [Tooltip ("The array ref. in which to store the profile pictures")]
        public FsmString pictureArray;

        /// <summary>
        /// Written only when the player's rank falls inside the walked window; otherwise it keeps
        /// its old value.
        /// </summary>
        [UIHint(UIHint.FsmInt)]
        [Tooltip ("The FSM Variable in which to store player's index in the array")]
        public FsmInt playerRef;

        [RequiredField]
        [ActionSection("Events")]
        public FsmEvent failed;

        [RequiredField]
        public FsmEvent success;

        string playerID;
        string playerName;
        int playerIndex;
        int placesAbove;
        int placesBelow;
        static Dictionary<string, string> profile;
        GPLeaderBoard loadedLeaderBoard;
        GPCollectionType displayCollection;

		public override void Reset(){
			theOwner = null;
			scoreArray = null;
            nameArray = null;
            pictureArray = null;
            playerRef = null;
			boardSize = null;
            numberOfScores = null;
			friendsOnly = null;
            androidBoard = null;
			IOSBoard = null;
		}
		
		public override void OnEnter () {

            if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
            {
                if (friendsOnly.Value)
                {
                    displayCollection = GPCollectionType.COLLECTION_SOCIAL;
                }else {
                    displayCollection = GPCollectionType.COLLECTION_PUBLIC;
                }

                // Subscribed before the load starts. The state stays active until the handler
                // sends success or failed, and OnExit detaches the handler if the state is left
                // first.
                GooglePlayManager.ActionScoresListLoaded += ActionScoreRequestReceived;
                SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.LoadPlayerCenteredScores(androidBoard.Value, displayTime, displayCollection, boardSize.Value);

            } else {
                Debug.LogWarning("Not connected to game service.");
                Fsm.Event(failed);
            }

			

		}

        public override void OnExit()
        {
            GooglePlayManager.ActionScoresListLoaded -= ActionScoreRequestReceived;
        }

        private void ActionScoreRequestReceived(GooglePlayResult result)
        {

            // The handler detaches itself first, so a later load started anywhere does not
            // re-enter this action.
            GooglePlayManager.ActionScoresListLoaded -= ActionScoreRequestReceived;
            if (result.IsSucceeded) {

                loadedLeaderBoard = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.GetLeaderBoard(androidBoard.Value);
                Debug.Log("Scores loaded, we can now print score list");
                dumpScores();

            } else {
                Fsm.Event(failed);
            }
        }

        void dumpScores()
        {
            // This is null when the player has no score on the board, and dumpScores then starts
            // from rank 1.
            GPScore currentPlayerScore = loadedLeaderBoard.GetCurrentPlayerScore(displayTime, displayCollection);
            if (currentPlayerScore != null)
            {
                Debug.Log("GPLB - Current Player ID : " + currentPlayerScore.PlayerId);
                Debug.Log("GPLB - Current Player Rank : " + currentPlayerScore.Rank.ToString());
                Debug.Log("GPLB - Current Player Score : " + currentPlayerScore.LongScore.ToString());
            }

            //Clear Old Values
            if (SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(theOwner), scoreArray.Value))
            {
                // Clearing before filling makes a reload replace the previous page.
                proxy.arrayList.Clear();
            }
            if (SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(theOwner), nameArray.Value))
            {
                proxy.arrayList.Clear();
            }
            if (SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(theOwner), pictureArray.Value))
            {
                proxy.arrayList.Clear();
            }

            int startPos;
            if (currentPlayerScore == null)
            {
                startPos = 1;
            }
            else
            {
                // The window ends at the player's rank. With rank 12 and boardSize 8, 12 − 7 = 5,
                // so ranks 5 to 12 are walked. With rank 3, 3 − 7 = −4 is clamped up to 1.
                startPos = Mathf.Clamp(currentPlayerScore.Rank - (boardSize.Value - 1), 1, currentPlayerScore.Rank);
                // wind forward if we are missing some data
                while (loadedLeaderBoard.GetScore(startPos, displayTime, displayCollection) == null)
                {
                    // Moves the start past ranks missing from the loaded data, so the window
                    // begins at the first rank that has an entry.
                    startPos++;
                }
            }


            // Walks boardSize consecutive ranks from startPos. A rank with no entry adds nothing
            // to any list, so the lists can end up shorter than boardSize.
            for (int i = 0; i < boardSize.Value; i++)
            {
                GPScore score = loadedLeaderBoard.GetScore(i + startPos, displayTime, displayCollection);
                if (score != null)
                {
                    Debug.Log(String.Format("GPLB - Index: {0}", i));
                    Debug.Log(String.Format("GPLB - Rank: {0}", score.Rank));
                    Debug.Log(String.Format("GPLB - Score: {0}", score.LongScore));
                    // The player is matched by rank, and playerRef receives the loop index: with
                    // ranks 5 to 12 walked, the player at rank 12 gets 7.
                    if (currentPlayerScore != null && score.Rank == currentPlayerScore.Rank)
                    {
                        playerRef.Value = i;
                        Debug.Log(String.Format("GPLB - SETTING PLAYER INDEX TO {0}", i));
                    }

                    
                    if (SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(theOwner), scoreArray.Value))
                    {
                        // Convert.ToInt32 throws an OverflowException for a score outside the int
                        // range.
                        proxy.Add(Convert.ToInt32(score.LongScore), "int", false);
                    }
                    

                    // Names and pictures come from player data already loaded; without it, blanks
                    // keep the three lists aligned.
                    GooglePlayerTemplate player = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.GetPlayerById(score.PlayerId);
                    if (player != null)
                    {
                        Debug.Log(String.Format("GPLB - Player Name: {0}", player.name));
                        String username = player.name;
                        // Keeps the text before the first space, so a two-word name keeps only its
                        // first word; with no space, or a space at index 0, the whole name is
                        // kept.
                        int subStrIndex = username.IndexOf(" ");
                        if (subStrIndex > 0)
                        {
                            username = username.Substring(0, subStrIndex);
                        }
                        if (SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(theOwner), nameArray.Value))
                        {
                            proxy.Add(username, "string", false);
                        }
                        if (SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(theOwner), pictureArray.Value))
                        {
                            proxy.Add(player.iconImageUrl, "string", false);
                        }
                            
                    }
                    else
                    {
                        Debug.Log(String.Format("GPLB - Player Info not yet loaded"));
                        if (SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(theOwner), nameArray.Value))
                        {
                            proxy.Add("", "string", false);
                        }
                        if (SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(theOwner), pictureArray.Value))
                        {
                            proxy.Add("", "string", false);
                        }
                    }
                }
                else
                {
                    Debug.Log(String.Format("GPLB - Empty Index: {0}", i));
                }
            }

            // Success is sent after the walk even if no rank produced an entry.
            Fsm.Event(success);
        }
	}
}
