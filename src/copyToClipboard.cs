/*
 * Puts the configured string on the system clipboard through UniPasteBoard, then finishes in the
 * same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions 
{
	[ActionCategory("UniPasteBoard")]
	[Tooltip ("Copy text to the clipboard.")]
	public class copyToClipboard : FsmStateAction
	{
		[UIHint(UIHint.FsmString)]
		[Tooltip("Teh text to copy.")]
		public FsmString copyText;

		public override void Reset() 
		{

			copyText = null;
		}
		
		public override void OnEnter()
		{
			UniPasteBoard.SetClipBoardString(copyText.Value);
			
			Finish ();
		}
	}
}
