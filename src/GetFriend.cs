using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip ("Pull a friend from the friend bank.")]
	public class GetFriend : FsmStateAction

	{
		// The friend bank. 
		[ActionSection ("Friend Bank")]
		[UIHint (UIHint.FsmGameObject)]
		[Tooltip ("The obect containing the friend bank.")]
		[RequiredField]
		[CheckForComponent (typeof(friendBank))]
		public FsmOwnerDefault friendBankObject;

		// The index of the friend.
		[Tooltip ("The friend to pull.")]
		public FsmInt friendIndex;

		[ActionSection ("Return")]
		// The name.
		[Tooltip ("The friend's name.")]
		public FsmString name;

		// The ID.
		[Tooltip ("The friend's ID.")]
		public FsmString ID;

		// The image URL.
		[Tooltip ("The friend's profile image URL.")]
		public FsmString imageURL;


		// Reset our variables.
		public override void Reset ()
		{
			friendBankObject = null;
			// Index 0 is the first friend, so a reset action reads the first entry.
			friendIndex = 0;
			name = null;
			ID = null;
			imageURL = null;
		}


		// Code that runs on entering the state.
		public override void OnEnter ()
		{
			// Get the friend bank.
			GameObject fBO = Fsm.GetOwnerDefaultTarget (friendBankObject);
			// friendIndex must lie between 0 and CountFriends' max; the list indexer throws
			// otherwise and Finish is never reached.
			friendBank fB = fBO.GetComponent<friendBank> ();

			// Return the friend's details.
			friendBank.friend f = fB.friends [friendIndex.Value];
			name.Value = f.name;
			ID.Value = f.ID;
			imageURL.Value = f.imageURL;

			// Finish
			Finish ();
		}
	}
}
