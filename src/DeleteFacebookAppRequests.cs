/*
 * Fetches the logged-in user's app requests with one Graph API GET, then sends a DELETE for each
 * returned request ID. parseRequests raises failed when the GET reports an error. Otherwise it
 * raises success as soon as the deletes are sent, without waiting for them. Each DELETE has a null
 * callback, so its outcome is never checked.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Facebook;
using Facebook.Unity;
using Facebook.MiniJSON;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Deletes all Tsuro App Requests.")]
	public class DeleteFacebookAppRequests : FsmStateAction
	{
		
		[ActionSection("EVENTS")]
		[RequiredField]
		public FsmEvent success;
		[RequiredField]
		public FsmEvent failed;
		
		[UIHint(UIHint.Description)]
		public string des1 = "Use this only when user is Logged-In successfully";
		
		public override void Reset()
		{
			success = null;
			failed = null;
		}
		
		public override void OnEnter()
		{
			if (FB.IsLoggedIn)
			{
				GetRequests();
			}
			else{
				Debug.LogWarning("This action only can be called after Loggin successfully");
			}
		}
		
		/// <summary>
		/// Static, so every instance of this action shares it, and each response overwrites it.
		/// </summary>
		static List<object> newRequests = null;
		
		/// <summary>
		/// Returns the "data" array under "apprequests", or an empty list when the response is not a
		/// JSON object or has no "apprequests" key.
		/// </summary>
		public static List<object> DeserializeJSONRequests(string response)
		{
			var dict = Json.Deserialize(response) as Dictionary<string, object>;
			object dataResult;
			var data = new List<object>();
			if(dict != null && dict.TryGetValue ("apprequests", out dataResult))
			{
				// Assumes the apprequests value is an object holding a "data" list. Any other
				// shape throws here rather than returning an empty list.
				data = (List<object>)(((Dictionary<string, object>)dataResult)["data"]);
			}
			return data;
		}
		
		private void GetRequests(){
			FB.API("/me?fields=apprequests", HttpMethod.GET, parseRequests);
		}
		
		private void deleteRequest(string request){
			FB.API("/" + request, HttpMethod.DELETE, null);
		}
		
		private void parseRequests(IGraphResult result)
		{
			// Parsing runs before the error check, so the shared list is replaced even when the
			// call failed.
			newRequests = DeserializeJSONRequests(result.RawResult);
			if(!string.IsNullOrEmpty(result.Error))
			{
				if(failed != null)
				{
					Fsm.Event(failed);
				}
			}
			else
			{
				for(int i = 0; i < newRequests.Count(); i++)
				{
					var info = (Dictionary<string, object>) newRequests[i];
					// Each element must be a dictionary with a string "id". Otherwise the cast
					// throws and the remaining requests are not deleted.
					deleteRequest((string)info["id"]);
				}
				if(success != null)
				{
					Fsm.Event(success);
				}
			}
		}
	}
}
