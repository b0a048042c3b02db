using UnityEngine;
using Facebook.Unity;


namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Downloads a user's profile picture as a 200 by 200 square texture, polling the download on
	/// each update.
	/// </summary>
	[ActionCategory("Tordevik")]
	public class GetFacebookPic : FsmStateAction {
		[RequiredField]
		public FsmString userID;
		[UIHint(UIHint.Description)]public string url = "Require user ID";
		string scheme = "https";
		string graphHost = "://graph.facebook.com/";
		string picturePath = "/picture?type=square&height=200&width=200";

		/// /[ID]/picture?height=200&type=square&width=200

		[ActionSection("Results")]
		[UIHint(UIHint.Variable)] 
		[Tooltip("Gets a Texture from the url.")]
		public FsmTexture storeTexture;
		[UIHint(UIHint.Variable)]
		[Tooltip("Error message if there was an error during the download.")]
		public FsmString errorString;
		[UIHint(UIHint.Variable)]
		[Tooltip("How far the download progressed (0-1).")]
		public FsmFloat progress;


		[ActionSection("Events")]
		[Tooltip("Event to send when the data has finished loading (progress = 1).")]
		public FsmEvent isDone;
		[Tooltip("Event to send if there was an error.")]
		public FsmEvent isError;

		private WWW wwwObject;
		

		public override void OnEnter(){

			// A download left from an earlier entry is released, so OnUpdate never reads it again.
			if (wwwObject != null) {
				wwwObject.Dispose ();
				wwwObject = null;
			}
			// With no user ID nothing is downloaded and the action stays running; OnUpdate then
			// finishes it with an error text.
			if (userID.Value == null) {
				return;
			}
			// The ID goes between the Graph host and the picture path.
			url = scheme+ graphHost + userID.Value + picturePath; 

			if (string.IsNullOrEmpty (url)) {
				Finish ();
				return;
			}
			//so we can track the progress of the download in OnUpdate
			wwwObject = new WWW(url);
		}
	
		public override void OnUpdate ()
		{
			if ((object) wwwObject == null)
			{
				errorString.Value = "WWW Object is Null!";
				Finish();
				return;
			}
		
			try{
				errorString.Value = wwwObject.error;
			}
			catch{
				Debug.Log ("Error fetching errror in GetFBImage");
			}

			// Check for an error
			if (!string.IsNullOrEmpty(wwwObject.error)) {
				// An error ends the action at once and sends isError.
				Finish ();
				Fsm.Event (isError);
				return;
			}


			// Completion is detected only by progress reaching exactly 1.
			progress.Value = wwwObject.progress;
		
			//if the download is complete
			if (progress.Value.Equals (1f)) {
				//set the action output value
				storeTexture.Value = wwwObject.texture;
			
				//store the error message (null if no error)
				errorString.Value = wwwObject.error;
			
				//very simple all or nothing boolean event firing
				Fsm.Event (string.IsNullOrEmpty (errorString.Value) ? isDone : isError);
				Finish ();
			}
		}
	}

}
