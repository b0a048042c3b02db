/*
 * Loads the logged-in user's Facebook friends into the friendBank component on the chosen object.
 * OnEnter sends a Graph API request. fillFriendBankCallback later parses the reply, appends one
 * friend per entry and sends success or failed.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;


namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Tordevik")]
	[Tooltip ("Gets friends for the friend bank.")]
	public class FillFriendBank : FsmStateAction

	{
		// Eventual person list.
		static List<object> newFriends = null;
			
		// The friend bank. 
		[ActionSection ("Friend Bank")]
		[UIHint (UIHint.FsmGameObject)]
		[Tooltip ("The obect containing the friend bank.")]
		[RequiredField]
		[CheckForComponent (typeof(friendBank))]
		public FsmOwnerDefault friendBankObject;


		[ActionSection ("Settings")]
		// Low quality playres?
		public FsmBool lowQuality;

		// Number of friends to get.
		[UIHint (UIHint.FsmInt)]
		[Tooltip ("Max. number of friends to get.")]
		public FsmInt numberOfFriends = 100;


		[ActionSection ("Events")]
		// Event on success.
		[RequiredField]
		public FsmEvent success;

		// Event on fail.
		[RequiredField]
		public FsmEvent failed;


		// Reset our variables.
		public override void Reset ()
		{
			lowQuality = false;
			friendBankObject = null;
			numberOfFriends = 100;
			success = null;
			failed = null;
		}



		public override void OnEnter ()
		{

			if (FB.IsLoggedIn) {
					
				if (lowQuality.Value) {
					// With numberOfFriends at 100, the query asks for friends.limit(100), each
					// with name, id and a square picture. The other branch asks for a large
					// picture instead.
					FB.API ("/me?fields=id,first_name,friends.limit(" + numberOfFriends.Value + ").fields(name,id,picture.type(square))", HttpMethod.GET, fillFriendBankCallback);
				} else {
					FB.API ("/me?fields=id,first_name,friends.limit(" + numberOfFriends.Value + ").fields(name,id,picture.type(large))", HttpMethod.GET, fillFriendBankCallback);
				}

			} else {
				Debug.LogWarning ("FB not logged in.");
				Fsm.Event (failed);
			}

		}


		private void fillFriendBankCallback (IGraphResult result)
		{

			newFriends = Util.DeserializeJSONFriends (result.RawResult);

			GameObject fBO = Fsm.GetOwnerDefaultTarget (friendBankObject);
			friendBank fB = fBO.GetComponent<friendBank> ();

			// Friends are appended without clearing the bank, so running this twice without
			// FriendClear in between adds each friend again.
			for (int i = 0; i < newFriends.Count (); i++) {

				Dictionary<string, object> friend = (Dictionary<string,object>)newFriends [i];

				// Each entry needs name, id and picture keys. A missing key throws and stops the
				// loop before any event is sent.
				friendBank.friend f = new friendBank.friend(
					                      (string)friend ["name"],
					                      (string)friend ["id"],
					                      Util.DeserializePictureURLObject (friend ["picture"])
				                      );
				fB.friends.Add (f);

			}

			// ERROR
			if (result.Error != null) {
				Debug.LogError (result.Error.ToString ());
				Fsm.Event (failed);
			}

			// SUCCESS
			else {
				Fsm.Event (success);
			}
		}
	}
}
