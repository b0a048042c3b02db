/*
 * Logs the key and data, then sends them to OneSignal as a player tag only when data is neither
 * null nor empty; with no data, no call is made and the action simply finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("One Signal")]
	[Tooltip("Add a tag to a player.")]
	public class pushSendTag : FsmStateAction
	{
		
		[UIHint(UIHint.FsmString)]
		[Tooltip("The key for the tag.")]
		public FsmString key;

		[UIHint(UIHint.FsmString)]
		[Tooltip("The data for the tag. N.B: Passing a blank string will delete the tag")]
		public FsmString data;

		
		public override void Reset()
		{	
			key = null;
			data = null;

		}

		public override void OnEnter()
		{
			Debug.Log ("OneSignal Tag... Key=" + key.Value);
			Debug.Log ("OneSignal Tag... Data=" + data.Value);
			
			if (data.Value != null && data.Value != string.Empty) {
				OneSignal.SendTag (key.Value, data.Value);
			}

			Finish();
		}
		
	}
}
