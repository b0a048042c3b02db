/*
 * Fetches a PlayFab leaderboard section around the player, either among friends or across all
 * players, and writes names, scores and avatar URLs into array lists on one owner object. OnEnter
 * empties those lists and sends the request. The matching callback then appends one entry per
 * leaderboard row to each list, so one index refers to the same row in every list. It also records
 * in PlayerRef the row where PlayerID appears.
 */
using System;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("PlayFab")]
	public class GetCenteredLeaderboard  : ArrayListActions
	{

		// Input
		[ActionSection("Game Object Info")]
		[RequiredField]
		[CheckForComponent(typeof(PlayMakerArrayListProxy))]
		public FsmOwnerDefault theOwner;



		/*********************/


		// Required Fields
		[ActionSection ("Information")]
		public FsmString StatisticName;
		public FsmInt MaxResults;
		/// <summary>
		/// PlayerID is not sent with the request. The callbacks only compare it with each row to
		/// fill PlayerRef.
		/// </summary>
		public FsmString PlayerID;

		// Optional Fields
		[ActionSection ("Options")]
		public FsmBool friendsOnly;
		public FsmBool IncludeFacebook;
		public FsmBool IncludeSteam;
		public FsmBool UseSpecificVersion;
		public FsmInt  Version;

		// Output 
		[ActionSection ("Output")]
		public FsmInt PlayerRef;   // Tells me the index

		/// <summary>
		/// ScoreArray, AvatarURLArray and NameArray hold the reference names of array lists on
		/// theOwner, not the data itself.
		/// </summary>
		public FsmString ScoreArray;
		public FsmString AvatarURLArray;

		public FsmBool      storeNames;
		public FsmString    NameArray;


		// Events
		[ActionSection ("Events")]
		public FsmEvent successEvent;
		public FsmEvent failureEvent;
		[UIHint (UIHint.Variable)]
		public FsmString errorMessage;
		public FsmInt errorCode;


		public override void Reset ()
		{
			// Reset defaults to eight rows from the friends leaderboard, including Steam and
			// Facebook friends, with names stored.
			StatisticName			= null;
			PlayerID				= null;
			PlayerRef               = null;
			MaxResults				= 8;

			friendsOnly				= true;
			IncludeFacebook			= true;
			IncludeSteam			= true;
			UseSpecificVersion      = false;
			Version                 = 0;

			storeNames				= true;
			NameArray				= null;

			ScoreArray				= null;

			successEvent			= null;
			failureEvent			= null;
			errorMessage			= null;
			errorCode				= null;
		}

		// Code that runs on entering the state.
		public override void OnEnter()
		{

			// Clear Array List, if any
			if (storeNames.Value && SetUpArrayListProxyPointer (this.Fsm.GetOwnerDefaultTarget (this.theOwner), NameArray.Value)) {
				// Each SetUpArrayListProxyPointer call re-points the shared proxy field, so every
				// Clear or Add acts on the list named in the call just before it.
				proxy.arrayList.Clear ();
			}

			if (SetUpArrayListProxyPointer (this.Fsm.GetOwnerDefaultTarget (this.theOwner), ScoreArray.Value)) {
				proxy.arrayList.Clear ();
			}

			if (SetUpArrayListProxyPointer (this.Fsm.GetOwnerDefaultTarget (this.theOwner), AvatarURLArray.Value)) {
				proxy.arrayList.Clear ();
			}


			// ProfileVies
			PlayerProfileViewConstraints profileView = new PlayerProfileViewConstraints () {
				ShowDisplayName = true,
				ShowAvatarUrl = true
			};

			// The friends request also carries the Steam and Facebook flags, which the global
			// request does not use.
			if (friendsOnly.Value == true) {

				GetFriendLeaderboardAroundPlayerRequest request = new GetFriendLeaderboardAroundPlayerRequest () {
					StatisticName = StatisticName.Value,
					MaxResultsCount = MaxResults.Value,
					IncludeSteamFriends = IncludeSteam.Value,
					IncludeFacebookFriends = IncludeFacebook.Value,
					UseSpecificVersion = UseSpecificVersion.Value,
					Version = Version.Value,
					ProfileConstraints = profileView
				};

				// Only errors thrown while sending are caught here, and they get code 0. Server
				// errors come back through OnFailure.
				try {

					PlayFabClientAPI.GetFriendLeaderboardAroundPlayer (request, OnSuccesFriend, OnFailure);

				} catch (Exception e) {
					errorMessage.Value = e.Message;
					errorCode.Value = 0;
					Fsm.Event (failureEvent);
				}


			} else {

				GetLeaderboardAroundPlayerRequest request = new GetLeaderboardAroundPlayerRequest () {
					StatisticName = StatisticName.Value,
					MaxResultsCount = MaxResults.Value,
					UseSpecificVersion = UseSpecificVersion.Value,
					Version = Version.Value,
					ProfileConstraints = profileView
				};

				try {

					PlayFabClientAPI.GetLeaderboardAroundPlayer (request, OnSucces, OnFailure);

				} catch (Exception e) {
					errorMessage.Value = e.Message;
					errorCode.Value = 0;
					Fsm.Event (failureEvent);
				}
			}
		}




		void OnSuccesFriend(GetFriendLeaderboardAroundPlayerResult result)
		{



			// If no row matches PlayerID, PlayerRef keeps the value it already had.
			for (int i = 0; i < result.Leaderboard.Count; i++) {

				// Find my player...
				if (result.Leaderboard [i].PlayFabId == PlayerID.Value) {
					this.PlayerRef.Value = i;
				}  


				// Store his name.
				if (storeNames.Value) {

					string name = result.Leaderboard [i].DisplayName;

					if (string.IsNullOrEmpty (name)) {
						// A row without a display name gets a localized template with XXX replaced
						// by the first four characters of its PlayFab ID, so ID A1B2C3D4 gives
						// A1B2.
						name = I2.Loc.ScriptLocalization.Get ("online_friend_no_name_solo").Replace ("XXX", result.Leaderboard [i].PlayFabId.Substring (0, 4));
					}

					if (SetUpArrayListProxyPointer (this.Fsm.GetOwnerDefaultTarget (this.theOwner), NameArray.Value)) {
						proxy.Add (name, "string", false);
					}


				}

				// Store the score
				if (SetUpArrayListProxyPointer (this.Fsm.GetOwnerDefaultTarget (this.theOwner), ScoreArray.Value)) {
					proxy.Add (result.Leaderboard [i].StatValue, "int", false);   // We store this one as int, must be converted when see it!
				}

				// Store the img URL
				if (SetUpArrayListProxyPointer (this.Fsm.GetOwnerDefaultTarget (this.theOwner), AvatarURLArray.Value)) {
					// Profile is read directly, so each row needs the profile requested by the
					// constraints set in OnEnter.
					proxy.Add (result.Leaderboard [i].Profile.AvatarUrl, "string", false);
				}
			}

			// successEvent is sent after all rows are added. The action does not call Finish.
			Fsm.Event (successEvent);
		}


		// Copy from he above method
		void OnSucces(GetLeaderboardAroundPlayerResult result)
		{


			GameObject _GlobalVariables = FsmVariables.GlobalVariables.GetFsmGameObject ("Localisation Manager").Value;

			// The loop takes the same steps as OnSuccesFriend, for the global leaderboard result
			// type.
			for (int i = 0; i < result.Leaderboard.Count; i++) {

				// Find my player...
				if (result.Leaderboard [i].PlayFabId == PlayerID.Value) {
					this.PlayerRef.Value = i;
				}


				// Store his name.
				if (storeNames.Value) {

					string name = result.Leaderboard [i].DisplayName;

					if (string.IsNullOrEmpty (name)) {
						name = I2.Loc.ScriptLocalization.Get ("online_friend_no_name_solo").Replace ("XXX", result.Leaderboard [i].PlayFabId.Substring (0, 4));
					}

					if (SetUpArrayListProxyPointer (this.Fsm.GetOwnerDefaultTarget (this.theOwner), NameArray.Value)) {
						proxy.Add (name, "string", false);
					}

				}

				// Store the score
				if (SetUpArrayListProxyPointer (this.Fsm.GetOwnerDefaultTarget (this.theOwner), ScoreArray.Value)) {
					proxy.Add (result.Leaderboard [i].StatValue, "int", false);   // We store this one as int, must be converted when see it!
				}


				// Store the img URL
				if (SetUpArrayListProxyPointer (this.Fsm.GetOwnerDefaultTarget (this.theOwner), AvatarURLArray.Value)) {
					proxy.Add (result.Leaderboard [i].Profile.AvatarUrl, "string", false);
				}
			}

			Fsm.Event (successEvent);
		}



		void OnFailure(PlayFabError error)
		{

			errorMessage.Value = error.ErrorMessage;
			// errorCode takes the hash code of the error value and errorMessage takes the server's
			// message, both set before failureEvent is sent.
			errorCode.Value = error.Error.GetHashCode();
			Fsm.Event(failureEvent);
		}
	}
}
