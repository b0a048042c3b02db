/*
 * Follows the same fetch-then-delete flow as deleting every request, but only deletes requests
 * whose game ID equals the gameID input. A request's game ID is the text of its data field before
 * the first comma, or the whole field when it has no comma. Success is raised once the matching
 * deletes are sent, with no callback confirming them.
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
	[Tooltip("Deletes all Tsuro App Requests with a certain Game ID.")]
	public class DeleteGameAppRequests : FsmStateAction
	{
		[ActionSection("INPUT")]
		public FsmString gameID;
		
		[ActionSection("EVENTS")]
		[RequiredField]
		public FsmEvent success;
		[RequiredField]
		public FsmEvent failed;
		
		[UIHint(UIHint.Description)]
		public string des1 = "Use this only when user is Logged-In successfully";
		
		public override void Reset()
		{
			gameID = null;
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
		/// Static, so all instances share it, and it is overwritten on each response.
		/// </summary>
		static List<object> newRequests = null;
		
		public static List<object> DeserializeJSONRequests(string response)
		{
			var dict = Json.Deserialize(response) as Dictionary<string, object>;
			object dataResult;
			var data = new List<object>();
			if(dict != null && dict.TryGetValue ("apprequests", out dataResult))
			{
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
					// Every request must carry a string data field. A missing key or a non-string
					// value throws and stops the loop.
					string datastring = (string) info["data"];
					// For data "g12,abc" thisID is "g12". For "g12", which has no comma, it stays
					// "g12".
					string thisID = datastring.IndexOf(",") >= 0 ? datastring.Substring(0,datastring.IndexOf(",")) : datastring;
					// thisID is never null here, so a null gameID value matches no request and
					// nothing is deleted.
					if(thisID == gameID.Value)
					{
						deleteRequest((string)info["id"]);
					}
				}
				if(success != null)
				{
					Fsm.Event(success);
				}
			}
		}
	}
}
