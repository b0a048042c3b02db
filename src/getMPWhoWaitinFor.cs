/*
 * Copies the next player's index and the current game turn from the onlineGameData component on
 * the chosen object into two FSM integers, then finishes in the same frame.
 */
using UnityEngine;
using System.Collections.Generic; //required to use KeyValuePairs

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("WAIT MODE - Looks to see who we are waiting for.")]
	public class getMPWhoWaitinFor : ArrayListActions
	{
		[ActionSection("Game Info")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(onlineGameData))]
		public FsmOwnerDefault onlineDataObject;


		[ActionSection("Output")]
		[Tooltip("The index of the player whose turn it currently is.")]
		public FsmInt waitIndex;
		[Tooltip("The main game turn. More of a round than a turn really.")]
		public FsmInt gameTurn;

		public override void Reset()
		{
			onlineDataObject = null;
			waitIndex = null;
			gameTurn = null;
		}

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(onlineDataObject);
			onlineGameData onlineData = go.GetComponent<onlineGameData>();

			// Both values are read once on entry, so later changes in onlineGameData show up only
			// when the state is entered again.
			waitIndex.Value = onlineData.nextPlayerIndex;
			gameTurn.Value = onlineData.gameTurn;

			Finish();
		}

	}
}
