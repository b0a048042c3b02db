/*
 * Deletes one app request with a Graph API DELETE on its ID, then raises failed or success
 * depending on the response. OnEnter only makes the call when the SDK reports a logged-in user.
 * Otherwise it logs a warning and raises neither event.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook;
using Facebook.Unity;
using Facebook.MiniJSON;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Deletes a Tsuro App Request.")]
	public class DeleteFacebookAppRequest : FsmStateAction
	{
		[ActionSection("INPUT")]
		public FsmString requestID;
		
		[ActionSection("EVENTS")]
		[RequiredField]
		public FsmEvent success;
		[RequiredField]
		public FsmEvent failed;
		
		[UIHint(UIHint.Description)]
		public string des1 = "Use this only when user is Logged-In successfully";
		
		public override void Reset()
		{
			requestID = null;
			success = null;
			failed = null;
		}
		
		public override void OnEnter()
		{
			if (FB.IsLoggedIn)
			{
				deleteRequest(requestID.Value);
			}
			else{
				Debug.LogWarning("This action only can be called after Loggin successfully");
			}
		}
		
		private void deleteRequest(string request){
			// The ID is appended straight after the root slash, so the value must be the bare
			// request ID.
			FB.API("/" + request, HttpMethod.DELETE, handleResult);
		}
		
		private void handleResult(IGraphResult result)
		{
			Debug.Log (result.RawResult);
			Debug.Log (result.Error);
			// Any non-empty error string counts as failure. The raw result and error are logged
			// first in both cases.
			if(!string.IsNullOrEmpty(result.Error))
			{
				if(failed != null)
				{
					Fsm.Event(failed);
				}
			}
			else
			{
				if(success != null)
				{
					Fsm.Event(success);
				}
			}
		}
	}
}
