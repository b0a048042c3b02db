using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Grabs text from a web file.")]
	public class CheckWebText : FsmStateAction 
	{
		[Tooltip("The URL")]
		public FsmString URL;

		[Tooltip("The Text.")]
		public FsmString text;
		
		[Tooltip("Error Event")]
		public FsmEvent error;
		
		[Tooltip("Completion Event")]
		public FsmEvent complete;
		
		private WWW wwwObject;
		private string errorString;
		private float progress;
		
		public override void Reset()
		{
			URL  = null;
			text   = null;
			error = null;
			complete = null;
		}
		
		public override void OnEnter()
		{
			// Only the request is started here. All completion handling happens in OnUpdate.
			wwwObject = new WWW(URL.Value);
		}
		
		public override void OnUpdate()
		{
			// Check the www object
			if (wwwObject == null)
			{
				// This path finishes without sending either event.
				errorString = "WWW Object is Null!";
				this.Finish();
				return;
			}
			
			try{
			errorString = (wwwObject.error as string);
			} catch{ Debug.Log("Error fetching errror in CheckWebPage"); }
			// The error is checked on the request itself, so a failure inside the try above
			// doesn't hide it.
			if (!string.IsNullOrEmpty(wwwObject.error))
			{
				this.Finish();
				Fsm.Event(error);
				Debug.Log(errorString);
				return;
			}
			progress = wwwObject.progress;
			// Also, if the progress is 1, we can assume it's working
			if (progress.Equals(1f))
			{
				// The error is read again at completion. Text is copied only when no error is
				// reported.
				errorString = (wwwObject.error as string);
				if (string.IsNullOrEmpty(errorString))
				{
					text.Value = wwwObject.text;
					Fsm.Event(complete);
				} else {
					Fsm.Event(error);
				}
				Debug.Log(errorString);
				Debug.Log(wwwObject.text);
				Debug.Log(wwwObject.url);
				this.Finish();
			}
		}
	}
}
