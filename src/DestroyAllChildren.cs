/*
 * Destroys children of theParent. It removes all of them when withTag is null or empty, and
 * otherwise only those whose tag equals withTag.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Does exactly what it says on the tin.")]
	public class DestroyAllChildren : FsmStateAction
	{
		public FsmGameObject theParent;
		public FsmString withTag;
		
		public override void Reset()
		{
			theParent = null;
			withTag = null;
		}
		
		public override void OnEnter()
		{
			int childCount = theParent.Value.transform.childCount;
			
			// Going from the last index down keeps every remaining index valid whether or not
			// destruction takes effect at once.
			for (int i = childCount - 1; i >= 0 ; i--)
			{
				GameObject currentChild = theParent.Value.transform.GetChild(i).gameObject;

				if (withTag.Value == null || withTag.Value == string.Empty)
				{
					Object.Destroy(currentChild);
				}
				else if (currentChild.tag == withTag.Value)
				{
					Object.Destroy(currentChild);
				}
			}
			
			Finish();
		}
	}
}
