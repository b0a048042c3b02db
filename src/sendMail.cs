/*
 * Opens the platform's mail program by handing a mailto: link to Application.OpenURL, then
 * finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{

	#region Open_URL

	[ActionCategory ("Tordevik")]
	[Tooltip ("Opens the default e-mail program to send a mail .")]
	public class sendMail : FsmStateAction
	{
		// Link Owner
		[ActionSection ("Data")]
		[Tooltip("The address to mail to.")]
		public FsmString address;
		
		// Reset our variables.
		public override void Reset ()
		{
			address = "info@gamestudio.example";
		}
		
		public override void OnEnter ()
		{
			// The address is appended as is, with no check, so any extra mailto fields must
			// already be part of the value.
			string recipient = "mailto:" + address.Value;
			Application.OpenURL(recipient);

			Finish ();
		}

	}

	#endregion	
}
