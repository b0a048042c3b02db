/*
 * Opens the platform mail composer with a subject, body and address, attaching an image when one
 * is available. The image is either set in the inspector, read from a camera's render texture, or
 * read from the screen. When screenShot is on, the screen read takes precedence over the camera.
 * Finishes in the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile")]
	[Tooltip("Send Email")]
	public class sendEmail : FsmStateAction
	{



		[Tooltip("The subject of your mail.")]
		[UIHint(UIHint.FsmString)]
		public FsmString subject;

		[Tooltip("The body of your mail.")]
		[UIHint(UIHint.FsmString)]
		public FsmString body;

		[Tooltip("The address to send to.")]
		[UIHint(UIHint.FsmString)]
		public FsmString address;

		[Tooltip("The image (Texture2D) to attach.")]
		public Texture2D attachedImage;

		[Tooltip("Override the image with a camera (which must be set to render to a texture).")]
		[CheckForComponent(typeof(Camera))]
		public FsmGameObject camera;

		[Tooltip("...or just grab the screen.")]
		public FsmBool screenShot;

		// The image the last send captured, released when the next capture replaces it.
		Texture2D capture;




		public override void Reset()
		{
			
			subject=null;
			body=null;
			address=null;
			attachedImage=null;
			camera=null;
			screenShot=false;


		}

		
		public override void OnEnter() {

			 
			if(camera.Value!=null && !screenShot.Value)
			{
				RenderTexture rt = camera.Value.GetComponent<Camera>().targetTexture;
				RenderTexture previous = RenderTexture.active;
				// ReadPixels reads from the active render texture, so the camera's texture is made
				// active for the read and the previous one restored afterwards.
				RenderTexture.active = rt;
				Object.Destroy(capture);
				// The capture is stored in attachedImage, so the send below takes the image
				// branch.
				capture = attachedImage = new Texture2D(rt.width,rt.height,TextureFormat.RGB24,false);
				attachedImage.ReadPixels(new Rect(0,0,rt.width,rt.height),0,0);
				RenderTexture.active = previous;
				attachedImage.Apply();
			}


			if(screenShot.Value)
			{
				Object.Destroy(capture);
				capture = attachedImage = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
				attachedImage.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
				attachedImage.Apply();
				UM_ShareUtility.SendMail(subject.Value,body.Value,address.Value,attachedImage);
			}
			else if(attachedImage!=null)
			{
				

				UM_ShareUtility.SendMail(subject.Value,body.Value,address.Value,attachedImage);
			}
			else{
				UM_ShareUtility.SendMail(subject.Value,body.Value,address.Value);
			}

			Finish();
		}
	
	}
}
