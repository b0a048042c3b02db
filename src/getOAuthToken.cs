/*
 * Requests an OAuth access token for the current Google Play account, joining the listed scopes
 * into one request string. OnEnter attaches the handler, sends the request and finishes at once.
 * The token arrives later: the handler detaches itself, writes the token and then sends success.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory ("Ultimate Mobile")]
    [Tooltip ("Get a Google oAuth Access Token.")]
    public class getOAuthToken : FsmStateAction
    {

        public FsmString oAuthToken;

        [Tooltip("Array of Strings to combine.")]
        public FsmString[] scopes;

        [Tooltip("Send the following event on success.")]
        [UIHint(UIHint.FsmEvent)]
        public FsmEvent success;

        public override void Reset()
        {
            oAuthToken = null;
            // A single default scope; adding entries widens the request.
            scopes = new FsmString[1] { "https://www.googleapis.com/auth/games" };
            success = null;
        }

        public override void OnEnter()
        {

            Debug.Log("Loading Token");
            Debug.Log(SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.currentAccount);

            // Detached first, so entering again before the reply still attaches the handler once.
            GooglePlayManager.ActionOAuthTokenLoaded -= ActionOAuthTokenLoaded;
            GooglePlayManager.ActionOAuthTokenLoaded += ActionOAuthTokenLoaded;

		    // Scopes are joined after the "oauth2:" prefix with single spaces and no trailing
		    // space, so the two scopes "a" and "b" give "oauth2:a b".
		    string scopeString = "oauth2:";
		    for (int i = 0; i < scopes.Length; i++) {
				scopeString += scopes[i];
				if(i < scopes.Length - 1) {
					scopeString += " ";
				}
		    }
		    Debug.Log("Scope: " + scopeString);
		    SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.LoadToken(SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.currentAccount, scopeString);

            Finish();
        }

        void ActionOAuthTokenLoaded(string token) {
            GooglePlayManager.ActionOAuthTokenLoaded -= ActionOAuthTokenLoaded;
            Debug.Log("Got Token: " + token);
            // The token is stored before success is sent, so the next state can read it.
            oAuthToken.Value = token;
            Fsm.Event(success);
        }
    }
}
