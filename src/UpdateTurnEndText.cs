/*
 * Fills the turn-end panel for the next player: the localised "Hand Over" text with that player's
 * name in their colour, a background tinted toward that colour, and either the default icon or
 * their photo. Children of the panel and of its icon are found by name first, so all of them must
 * exist.
 */
using UnityEngine;
using System.Text;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Updates the text on the Turn End panel.")]
	public class UpdateTurnEndText : FsmStateAction
	{	
		[ActionSection("Required Data")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The player who has just gone.")]
		[RequiredField]
		public FsmGameObject LastPlayerObject;
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The player who is going next.")]
		[RequiredField]
		public FsmGameObject NextPlayerObject;
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The panel to be updated.")]
		[RequiredField]
		public FsmGameObject panelObject;
		
		public override void Reset()
		{
			LastPlayerObject = null;
			panelObject = null;
		}
		
		public override void OnEnter()
		{
			GameObject labelPass = null;
			GameObject spriteIcon = null;
			GameObject spriteBackground = null;
			GameObject spritePhoto = null;
			string baseName = null;
			string photoName = null;
			
			// Set paramaters for path searching.
			int i = 0;
			Transform panelTransform = panelObject.Value.transform;
			Transform childTransform = null;
			string childName = string.Empty;
			
			// Expects children named "Label - Pass", "Icon - Next Player" and "Photo - Next
			// Player"; if names repeat, the later child wins.
			for (i = 0; i < panelTransform.childCount; i++) 
			{
				childTransform = panelTransform.GetChild (i);
				childName = childTransform.name;
				
				if (childName == "Label - Pass") 
				{
					labelPass = childTransform.gameObject; 
				}
				
				if (childName == "Icon - Next Player") 
				{
					spriteIcon = childTransform.gameObject; 
				}

				if (childName == "Photo - Next Player") 
				{
					spritePhoto = childTransform.gameObject; 
				}
			}
			
			// Set paramaters for the next search.
			panelTransform = spriteIcon.transform;
			
			// The background is searched only under the icon, so it is hidden together with the
			// icon when a photo is shown.
			for (i = 0; i < panelTransform.childCount; i++) 
			{
				childTransform = panelTransform.GetChild (i);
				childName = childTransform.name;
				
				if (childName == "Background") 
				{
					spriteBackground = childTransform.gameObject; 
				}
			}
			
			// Update turn End panel.
			Color col = NextPlayerObject.Value.GetComponent<PlayerData>().PlayerCol;
			// The tint is the halfway blend of white and the colour, e.g. blue (0,0,1) gives
			// (0.5,0.5,1).
			Color colTint = Color.Lerp (Color.white, col, 0.5f);
			string nextPlayerName = NextPlayerObject.Value.GetComponent<PlayerData>().PlayerName;
			
			// The localised text comes first, then a newline and the name wrapped in an NGUI
			// colour tag built from the player colour.
			StringBuilder text = new StringBuilder(ScriptLocalization.Get("Hand Over"));
			text.Append ("\n[");
			text.Append(ColorToHex(col));
			text.Append("]");
			text.Append(nextPlayerName);
			text.Append("[-]");
			
			labelPass.GetComponent<UILabel>().text = text.ToString();
			
			spriteBackground.GetComponent<UISprite>().color = colTint;
			
			// Check if we have a Facebook picture for this player, and activate the right icon and photo.
			if(NextPlayerObject.Value.GetComponent<PlayerData>().GotPicture)
			{
				// Both objects are set in each branch, so the panel shows exactly one of icon or
				// photo; the photo sprite is named after the player object.
				spriteIcon.SetActive(false);
				spritePhoto.SetActive(true);
				baseName = NextPlayerObject.Value.name;
				photoName = baseName;
				spritePhoto.GetComponent<UISprite>().spriteName = photoName;
			}
			else
			{
				spriteIcon.SetActive(true);
				spritePhoto.SetActive(false);
			}
			
			Finish();
		}
		
		/// <summary>
		/// Six uppercase hex digits with alpha dropped, e.g. bytes (255,0,0) give "FF0000".
		/// </summary>
		private string ColorToHex(Color32 color)
		{
			StringBuilder hex = new StringBuilder(color.r.ToString("X2"));
			hex.Append(color.g.ToString("X2"));
			hex.Append(color.b.ToString ("X2"));
			return hex.ToString();
		}
	}
}
