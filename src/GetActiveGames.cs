/*
 * Asks the Facebook Graph API for the logged-in user's app requests and copies an ID from each one
 * into the Active Games array list on the given object. OnEnter sends the request, and the answer
 * arrives later in parseRequests. That callback parses the JSON, points the inherited proxy at the
 * list and sends success or failed. The action never calls Finish.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Retrieves a list of active games from the FB App Requests.")]
	public class GetActiveGames : ArrayListActions
	{
		static List<object> newRequests = null;


		// Main Input
		[ActionSection("INPUT")]
		[RequiredField]
		[Tooltip("The Cleaner")]
		public FsmOwnerDefault theCleaner;

		[ActionSection("EVENTS")]
		// Event on success.
		[RequiredField]
		public FsmEvent success;

		// Event on fail.
		[RequiredField]
		public FsmEvent failed;

		[UIHint(UIHint.Description)]
		public string des1 = "Use this only when user is Logged-In successfully";

		public override void Reset()
		{
			theCleaner = null;
			success = null;
			failed = null;
		}
			

		public override void OnEnter()
		{

			// When the user is not logged in, only a warning is logged and no event is sent.
			if (FB.IsLoggedIn) {
				GetGames ();
			} else {
				Debug.LogWarning ("This action only can be called after Loggin successfully");
			}
		}

		public static List<object> DeserializeJSONRequests (string response)
		{


			var responseObject = Json.Deserialize (response) as Dictionary<string, object>; 
			object requests;
			List<object> data = new List<object> ();


			// Without an apprequests key the empty list is returned, so the loop adds nothing and
			// success is still sent.
			if (responseObject.TryGetValue ("apprequests", out requests)) {

				data = (List<object>)((Dictionary<string, object>)requests) ["data"];


			}

			return data;

		}


		void GetGames ()
		{
			FB.API ("/me?fields=apprequests", HttpMethod.GET, parseRequests);
		}


		private void parseRequests (IGraphResult result)
		{
			try {
				newRequests = DeserializeJSONRequests (result.RawResult);
				SetUpArrayListProxyPointer (this.Fsm.GetOwnerDefaultTarget (this.theCleaner), "Active Games");

				if (!string.IsNullOrEmpty (result.Error)) {
					if (failed != null) {
						Fsm.Event (failed);
					}
				} else {
					for (int i = 0; i < newRequests.Count (); i++) {
						try {
							Dictionary<string, object> friend = (Dictionary<string,object>)newRequests [i];
							string requestSource = (string)friend ["data"];
							// The ID is the text before the first comma of the request's data
							// string, so 12345,abc gives 12345. An entry with no comma or no data
							// key throws, and the inner catch skips it.
							string ID = requestSource.Substring (0, requestSource.IndexOf (","));
							if (!(this.proxy.arrayList.Contains (ID))) {
								this.proxy.arrayList.Add (ID);
							}


						} catch {
							Debug.Log ("Dodgy, dodgy, dodgy! Ignoring...");
						}
					}
					if (success != null) {
						Fsm.Event (success);
					}
				}

			} catch {
				Debug.Log ("Parse Requests failed.");
				if (failed != null) {
					Fsm.Event (failed);
				}
			}
		}
	}
}
