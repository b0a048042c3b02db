/*
 * Makes a copy of the source texture with Object.Instantiate and stores it in the target. The as
 * cast gives null for any texture that isn't a Texture2D.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Clones a texture.")]
	public class CloneTexture : FsmStateAction
	{
		[Tooltip("The texture to copy.")]
		public FsmTexture sourceTexture;

		[Tooltip("The new clone.")]
		public FsmTexture targetTexture;
		
		public override void Reset()
		{
			sourceTexture = null;
			targetTexture = null;
		}
		
		public override void OnEnter()
		{
			targetTexture.Value = Object.Instantiate(sourceTexture.Value) as Texture2D;
			
			Finish();
		}
	}
}
