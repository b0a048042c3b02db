/*
 * Copies the signed-in Google Play player's high-resolution image URL into an FSM string, then
 * finishes in the same frame. Only a connected game service sets the string; otherwise it keeps
 * its previous value.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile")]
	[Tooltip("Gets the local player's profile pic URL if on Google.")]
	public class getGoogleAvatarURL : FsmStateAction
	{



		[ActionSection("Output")]
		[UIHint(UIHint.FsmString)]
		[Tooltip("If you are on Google Play, we can grab a URL.")]
		public FsmString googleURL;

		public override void Reset()
		{
			googleURL=null;
		}
		
		public override void OnEnter() {

			if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
			{
				// Cleared first, so if reading the player fails the string is left empty.
				googleURL.Value=string.Empty;
				GooglePlayerTemplate currentGPPlayer = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.player;
				googleURL.Value=currentGPPlayer.hiResImageUrl;
				Debug.Log("Current Google URL = "+currentGPPlayer.hiResImageUrl);
			}

			Finish();
			
		}

	}
}
