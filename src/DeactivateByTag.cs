/*
 * Deactivates every active GameObject that carries the given tag, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Deactivates all objects with a specific tag.")]
	public class DeactivateByTag : FsmStateAction
	{
		[UIHint(UIHint.FsmString)]
		[Tooltip("The tag to use.")]
		public FsmString tag;
		
		public override void Reset()
		{
			tag = null;
		}
		
		public override void OnEnter()
		{
			// Only active objects are returned, so running the action again finds none of the ones
			// already switched off.
			GameObject[] gameObjs = GameObject.FindGameObjectsWithTag(tag.Value);
			
			foreach (GameObject gameObj in gameObjs)
			{
				gameObj.SetActive(false);
			}
			
			Finish();
		}
	}
}
