/*
 * Opens the URL's value through Application.OpenURL, which passes it to the platform, and finishes
 * at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{

	#region Open_URL

	[ActionCategory ("Tordevik")]
	[Tooltip ("Open a URL.")]
	public class openURL : FsmStateAction
	{
		// Link Owner
		[ActionSection ("Data")]
		[Tooltip("The URL to Open.")]
		public FsmString URL;
		
		// Reset our variables.
		public override void Reset ()
		{
			// Reset fills in a default web address rather than leaving the field empty.
			URL = "http://www.gamestudio.example";
		}
		
		public override void OnEnter ()
		{
		
			Application.OpenURL(URL.Value);
		
			Finish ();
		}

	}

	#endregion	
}
