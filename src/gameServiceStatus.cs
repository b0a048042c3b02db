/*
 * Checks whether the game service is connected, sends connected or notConnected to match, and then
 * finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Check if the player is signed in the appropriate game service.")]
	public class gameServiceStatus : FsmStateAction {

        [UIHint(UIHint.FsmEvent)]
        [Tooltip ("Send the following event on logged in.")]
        public FsmEvent connected;

        [Tooltip ("Send the following event on NOT logges in.")]
        public FsmEvent notConnected;

		public override void Reset(){
			connected = null;
			notConnected = null;
		}

		public override void OnEnter () {
            // An exception thrown while reading the connection state or sending an event lands in
            // the catch, which sends notConnected. Finish still runs afterwards.
            try
            {
                if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
                {
                    Fsm.Event(connected);
                }
                else
                {
                    Fsm.Event(notConnected);
                }
            } catch {
                Fsm.Event(notConnected);
            }
			Finish ();
		}
	}
}
