using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Get a Google oAuth Authorization Code.")]
    public class getAuthorizationCode : FsmStateAction
    {

        public FsmString webClientAppID;
        public FsmString AuthorizationCode;

        [UIHint(UIHint.FsmEvent)]
        [Tooltip("Send the following event on success.")]
        public FsmEvent success;

        public override void Reset()
        {
            webClientAppID = null;
            AuthorizationCode = null;
            success = null;
        }

        public override void OnEnter()
        {

            Debug.Log("Getting Code");

            // Detached first, so entering again before the reply still attaches the handler once.
            GooglePlayManager.ActionServerAuthCodeLoaded -= ActionCodeLoaded;
            GooglePlayManager.ActionServerAuthCodeLoaded += ActionCodeLoaded;
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.GetGamesServerAuthCode(webClientAppID.Value);

            Finish();

        }


        void ActionCodeLoaded(GooglePlayResult result, string code)
        {
            GooglePlayManager.ActionServerAuthCodeLoaded -= ActionCodeLoaded;
            Debug.Log("Got Code: " + code);
            Debug.Log("Got Reslt Message: " + result.Message);
            Debug.Log("Got Reslt Response: " + result.Response);
            // The code is stored before success is sent so the next state can read it. A failed
            // request stores nothing and sends nothing.
            if (result.IsSucceeded) {
                AuthorizationCode.Value = code;
                Fsm.Event(success);
            }
        }
    }
}
