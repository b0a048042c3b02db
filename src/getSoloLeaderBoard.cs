/*
 * Requests the top scores of one leaderboard and copies the non-negative ones, with their player
 * IDs, into two PlayMaker array lists on a data object. The request is asynchronous: OnEnter
 * subscribes getBoard to the service's scores-loaded action, and getBoard or OnExit unsubscribes
 * it. Success is sent only when at least one score was kept.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile")]
	[Tooltip("Gets a leaderboard.")]
	public class getSoloLeaderBoard : ArrayListActions
	{



		[UIHint(UIHint.FsmString)]
		[Tooltip("The leaderboard's ID.")]
		public FsmString leaderboardID;

		[UIHint(UIHint.FsmInt)]
		[Tooltip("The number of scores you want.")]
		public FsmInt Size;

		[Tooltip("The gmae object holding the data arrays.")]
		public FsmGameObject dataOwner;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The array to store the scores in.")]
		public FsmString scores;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The array to store the IDs in.")]
		public FsmString IDs;

		[Tooltip("Send the following event on succesful game start.")]
		public FsmEvent success;

		[Tooltip("Send the following event on failure.")]
		public FsmEvent fail;


		public override void Reset()
		{
			
			leaderboardID=null;
			// Size is the count passed to LoadTopScores; the list read back in getBoard is not cut
			// to it.
			Size=50;
			dataOwner = null;
			scores=null;
			IDs=null;
			success = null;
			fail = null;

		}

		
		public override void OnEnter() {

			try
			{
				UM_GameServiceManager.ActionScoresListLoaded += getBoard;
				UM_GameServiceManager.Instance.LoadTopScores(leaderboardID.Value,Size.Value,UM_TimeSpan.ALL_TIME, UM_CollectionType.PUBLIC);
			}
			catch
			{
				Debug.Log("Score Board Fail");
				Fsm.Event(fail);
			}
			
		}

		public override void OnExit()
		{
			UM_GameServiceManager.ActionScoresListLoaded -= getBoard;
		}

		public void getBoard(UM_LeaderboardResult board)
		{
			try
			{
				UM_GameServiceManager.ActionScoresListLoaded -= getBoard;
				
				if (board.IsSucceeded) {

					// The base class holds one proxy, so it is re-pointed before every access to
					// switch between the scores and IDs lists.
					SetUpArrayListProxyPointer(dataOwner.Value, scores.Value);
					
					proxy.arrayList.Clear();

					SetUpArrayListProxyPointer(dataOwner.Value, IDs.Value);
					
					proxy.arrayList.Clear();

					for(int i=0;i<board.Leaderboard.GetScoresList (UM_TimeSpan.ALL_TIME, UM_CollectionType.PUBLIC).Count;i++)
					{
						// The long score is cast to int; negative results are skipped and their
						// rows left out of both lists, keeping the two lists aligned by index.
						int mScore=(int)board.Leaderboard.GetScoresList (UM_TimeSpan.ALL_TIME, UM_CollectionType.PUBLIC)[i].LongScore;
						if(mScore>=0)
						{
							string playerName=board.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME,UM_CollectionType.PUBLIC)[i].Player.Name;
							string playerID=board.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME,UM_CollectionType.PUBLIC)[i].Player.PlayerId;
							Debug.Log("Player "+i+", Score: "+mScore+", Name: "+playerName+", ID: "+playerID);
							SetUpArrayListProxyPointer(dataOwner.Value, scores.Value);
							proxy.arrayList.Add(mScore);

							SetUpArrayListProxyPointer(dataOwner.Value, IDs.Value);
							proxy.arrayList.Add(playerID);
							

						}
					}
					SetUpArrayListProxyPointer(dataOwner.Value, scores.Value);
					// Both lists are reversed, so scores read 10, 20, 30 are stored as 30, 20, 10.
					proxy.arrayList.Reverse();
					SetUpArrayListProxyPointer(dataOwner.Value, IDs.Value);
					proxy.arrayList.Reverse();
					// The proxy now points at the IDs list, so this count is of the IDs kept.
					if (proxy.arrayList.Count<1) {
						Debug.Log ("No scores!");
						Fsm.Event (fail);
					} else {
						Fsm.Event (success);
					}
					
				} else {
					Debug.Log("Score Board Fail: "+board.Error.Description);
					Fsm.Event(fail);
				}
			}
			catch
			{
				Debug.Log("Score Board Fail");
				Fsm.Event(fail);
			}

			
			
		}
	
	}
}
