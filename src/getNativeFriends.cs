/*
 * Loads the game service friends list asynchronously and, on success, writes the count to
 * friendCount and the IDs into IDArray before sending success. If the service is not connected, or
 * the load reports failure, failed is sent instead. The handler is attached on entry and detached
 * both when it runs and on exit, so a reply that arrives after the state is left does not reach
 * this action.
 */
using UnityEngine;
using SA.Common.Pattern;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile")]
	[Tooltip("Retrieves friends")]
	public class getNativeFriends : FsmStateAction
	{
		[ActionSection("Outputs")]
		
		public FsmInt friendCount;
		
		[UIHint(UIHint.Variable)]
		public FsmArray IDArray;
		
		[ActionSection("Events")]
		
		[RequiredField]
		public FsmEvent failed;
		
		[RequiredField]
		public FsmEvent success;
		
		public override void Reset()
		{
			friendCount = null;
			IDArray = null;
			failed = null;
			success = null;
		}
		
		public override void OnEnter()
		{
			//Load the number of friends and their ID's.
			
			if(Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
				// Subscribing before LoadFriends is called means a reply raised during that call
				// is still caught.
				UM_GameServiceManager.ActionFriendsListLoaded += HandleActionFriendsListLoaded;
				UM_GameServiceManager.Instance.LoadFriends();
			}
			
			else {
				Debug.LogWarning("Not connected to game service.");
				base.Fsm.Event(failed);
			}
		}

		public override void OnExit()
		{
			UM_GameServiceManager.ActionFriendsListLoaded -= HandleActionFriendsListLoaded;
		}
		
		void HandleActionFriendsListLoaded (UM_Result res)
		{
			UM_GameServiceManager.ActionFriendsListLoaded -= HandleActionFriendsListLoaded;
			if(res.IsSucceeded) {
				Debug.Log ("UM Friend Count: " + UM_GameServiceManager.Instance.FriendsList.Count);
				friendCount.Value = UM_GameServiceManager.Instance.FriendsList.Count;
				IDArray.Reset();
				// Sizing the array to the count lines indices 0 to count-1 up with FriendsList.
				IDArray.Resize(friendCount.Value);
				for (int i = 0; i < friendCount.Value; i++) {
					Debug.Log ("Friend: " + UM_GameServiceManager.Instance.FriendsList[i]);
					IDArray.Set (i, UM_GameServiceManager.Instance.FriendsList[i]);
				}

				base.Fsm.Event(success);
			}
			
			else
				base.Fsm.Event(failed);
		}
	}
}
