/*
 * Reads the system clipboard through UniPasteBoard into the pasteText variable, then finishes in
 * the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions 
{
	[ActionCategory("UniPasteBoard")]
	[Tooltip ("Copy text to the clipboard.")]
	public class pasteFromClipboard : FsmStateAction
	{
		[UIHint(UIHint.FsmString)]
		[Tooltip("Teh text to copy.")]
		public FsmString pasteText;

		public override void Reset() 
		{

			pasteText = null;
		}
		
		public override void OnEnter()
		{
			pasteText.Value = UniPasteBoard.GetClipBoardString();
			
			Finish ();
		}
	}
}
