/*
 * Loads the player's friends list and sends success or fail when the manager reports the result.
 * OnEnter subscribes to the manager's static friends-loaded event and then starts the load. It
 * never calls Finish, so the state stays active until the handler sends an event. The handler and
 * OnExit both unsubscribe.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Get the friend data.")]
    public class gameServiceGetFriends : FsmStateAction
    {

        [UIHint(UIHint.FsmEvent)]
        [Tooltip("Send the following event on Succes.")]
        [ActionSection("Events")]
        public FsmEvent success;

        [Tooltip("Send the following event on Fail.")]
        public FsmEvent fail;

        public override void Reset()
        {
            success = null;
            fail = null;
        }

        public override void OnEnter()
        {
            // Subscribed before LoadFriends, so a result raised during that call is still caught.
            UM_GameServiceManager.ActionFriendsListLoaded += HandleActionFriendsListLoaded;

            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.LoadFriends();
        }

        public override void OnExit()
        {
            UM_GameServiceManager.ActionFriendsListLoaded -= HandleActionFriendsListLoaded;
        }

        void HandleActionFriendsListLoaded(UM_Result res) {
            // Detaching first means a later friends load started elsewhere no longer reaches this
            // action.
            UM_GameServiceManager.ActionFriendsListLoaded -= HandleActionFriendsListLoaded;
            if (res.IsSucceeded) {
                Debug.Log("User has " + SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.FriendsList.Count + " friends");
                Fsm.Event(success);
            }
            else {
                Debug.Log("Friends load failed");
                Fsm.Event(fail);
            }
        }
    }
}
