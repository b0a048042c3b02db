/*
 * Loads an asset by path from the project's Resources folders and stores it in a texture variable.
 */
using UnityEngine;
using HutongGames.PlayMaker;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Loads a texture by name.")]
    public class loadTexture : FsmStateAction
    {
        [Tooltip("The texture to load.")]
        public FsmString sourceTextureName;
        [Tooltip("The target texture.")]
        public FsmTexture targetTexture;

        public override void Reset()
        {
            sourceTextureName = null;
            targetTexture = null;
        }

        public override void OnEnter()
        {
            // The as-cast leaves null when nothing is found at that path or the asset is not a
            // Texture.
            targetTexture.Value = Resources.Load(sourceTextureName.Value) as Texture;
            Finish();
        }
    }
}
