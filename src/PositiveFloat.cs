/*
 * Replaces the float variable with its absolute value by squaring it and taking the square root,
 * so -3 gives 9 and then 3.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Removes the minus sign from a float.")]
	public class PositiveFloat : FsmStateAction
	{
		[ActionSection("Float")]
		[UIHint(UIHint.FsmFloat)]
		[Tooltip("The object to rotate.")]
		public FsmFloat variable;


		public override void Reset()
		{
			variable = null;

		}

		public override void OnEnter()
		{

			variable.Value = Mathf.Sqrt(variable.Value * variable.Value);
			
			Finish();

		}

	}
}
