/*
 * Signs the player in to the game service and reports the outcome as a connect or disconnect
 * event. On a device whose model name contains "amazon", the sign-in is skipped and disconnect is
 * sent at once. Otherwise OnEnter attaches both handlers, starts Connect and finishes. Whichever
 * handler fires first detaches both of them. On connect it also copies the player's ID and name
 * into the outputs, then sends its event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip("Sign in to the appropriate game service.")]
    public class gameServiceSignIn : FsmStateAction
    {

        [UIHint(UIHint.FsmEvent)]
        [Tooltip("Send the following event on connection.")]
        [ActionSection("Events")]
        public FsmEvent connect;

        [Tooltip("Send the following event on disconnection.")]
        public FsmEvent disconnect;

        [ActionSection("Output")]
        public FsmString gameServiceID;
        public FsmString gameServiceName;


        public override void Reset()
        {
            gameServiceID = null;
            gameServiceName = null;
            connect = null;
            disconnect = null;
        }

        public override void OnEnter()
        {

            // Lower-casing first makes the check ignore case, so "AMAZON" and "Amazon" both match.
            bool isKindle = SystemInfo.deviceModel.ToLower().Contains("amazon");

            if (isKindle) {
                Debug.Log ("Kindle detected - skipping Google Play login!");
                Fsm.Event(disconnect);
            }
            else {
				// Handlers attach before Connect, so an event raised during the call still reaches
				// them; they are detached first, so entering again attaches each once.
				UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
				UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
				UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
				UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
				SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
            }
	
			Finish();
        }

        void OnPlayerConnected()
        {
            // Both handlers are removed whichever one fires, so a later change in connection
            // neither rewrites these outputs nor sends a second event.
            UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
			// The ID and name are written before connect is sent, so the next state can read them.
			gameServiceID.Value = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.PlayerId;
            gameServiceName.Value = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.Name;
            Fsm.Event(connect);
        }

        void OnPlayerDisconnected()
        {
            UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
            Fsm.Event(disconnect);
        }
    }
}
