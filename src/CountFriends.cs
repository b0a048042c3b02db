using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip ("Get the number of friends in the friend bank.")]
	public class CountFriends : FsmStateAction

	{
		// The friend bank. 
		[ActionSection ("Friend Bank")]
		[UIHint (UIHint.FsmGameObject)]
		[Tooltip ("The obect containing the friend bank.")]
		[RequiredField]
		[CheckForComponent (typeof(friendBank))]
		public FsmOwnerDefault friendBankObject;

		/// <summary>
		/// max is the last valid index, so an empty bank gives count 0 and max -1, and a loop from
		/// 0 to max then runs no times.
		/// </summary>
		[ActionSection ("Return")]
		// The count.
		[Tooltip ("The count.")]
		public FsmInt count;

		// The max. index.
		[Tooltip ("The max. index.")]
		public FsmInt max;


		// Reset our variables.
		public override void Reset ()
		{
			
			friendBankObject = null;
			count = null;
			max = null;
		}


		// Code that runs on entering the state.
		public override void OnEnter ()
		{
			// Get the friend bank.
			GameObject fBO = Fsm.GetOwnerDefaultTarget (friendBankObject);
			friendBank fB = fBO.GetComponent<friendBank> ();

			// Return the count.
			count.Value = fB.friends.Count;

			// Set the max.
			max.Value = fB.friends.Count - 1;

			// Finish
			Finish ();

		}
	}
}
