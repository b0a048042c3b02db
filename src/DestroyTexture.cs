/*
 * Destroys the texture that targetTexture refers to, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Destroys a texture.")]
	public class DestroyTexture : FsmStateAction
	{
		[Tooltip("The object to move.")]
		public FsmTexture targetTexture;

		public override void Reset()
		{
			targetTexture = null;
		}
		
		public override void OnEnter()
		{
			Object.Destroy(targetTexture.Value);
			
			Finish();
		}
	}
}
