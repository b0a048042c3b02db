/*
 * Shares a message, and optionally a texture, through UM_ShareUtility to Facebook, Twitter or the
 * generic media sheet, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions 
{
	[ActionCategory("Ultimate Mobile")]
	[Tooltip ("Social Sharing")]
	public class socialSharing : FsmStateAction
	{
		[Tooltip("The type of share to perform.")]
		public Share shareType;
		[UIHint(UIHint.FsmString)]
		public FsmString shareTitle;
		[Tooltip("The mesage for your share.")]
		[UIHint(UIHint.FsmString)]
		public FsmString shareMessage;
		[Tooltip("The image to share - leave blank for basic text.")]
		public FsmTexture shareImage;
		
		public override void Reset() 
		{	
			shareType = Share.Facebook;
			shareTitle = null;
			shareMessage = null;
			shareImage = null;
		}
		
		public override void OnEnter()
		{
			// This tests the FsmTexture wrapper, not its Value, so a set but empty variable still
			// takes the image path.
			if (shareImage != null) {
				// The "as" cast yields null if the texture is not a Texture2D.
				Texture2D shareTex = shareImage.Value as Texture2D;
				
				// Each branch matches a single share type, and a value that is none of the three
				// sends nothing.
				if (shareType == Share.Facebook) {
					UM_ShareUtility.FacebookShare (shareMessage.Value, shareTex);
				}
				
				if (shareType == Share.Twitter) {
					UM_ShareUtility.TwitterShare (shareMessage.Value, shareTex);
				}

				if (shareType == Share.Media) {
					UM_ShareUtility.ShareMedia (shareTitle.Value, shareMessage.Value, shareTex);
				}

			} else {
				
				if (shareType == Share.Facebook) {
					UM_ShareUtility.FacebookShare (shareMessage.Value);
				}
				
				if (shareType == Share.Twitter) {
					UM_ShareUtility.TwitterShare (shareMessage.Value);
				}

				if (shareType == Share.Media) {
					UM_ShareUtility.ShareMedia (shareTitle.Value, shareMessage.Value);
				}
			}
			
			Finish();
		}
		
		
	}
}
