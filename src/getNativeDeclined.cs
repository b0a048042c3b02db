/*
 * Looks up the participant with playerID in the current match held by the NativeTurnbasedData on
 * the chosen object, and fires playerDeclined if that participant's status is Declined, otherwise
 * playerNotDeclined. The match is read from currentMatch, so it must already be loaded. The action
 * sends an event and does not call Finish.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Checks to see if a player has declined and returns the appropriate event.")]
	public class getNativeDeclined : ArrayListActions
	{
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the turn based data holder.")]
		[RequiredField]
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;

		[Tooltip("The ID to check for.")]
		public FsmString playerID;

		[Tooltip("Send the following event on declined.")]
		public FsmEvent playerDeclined;

		[Tooltip("Send the following event on not declined.")]
		public FsmEvent playerNotDeclined;

		public override void Reset()
		{
			manager = null;
			playerID = null;
			playerDeclined = null;
			playerNotDeclined = null;
		}
		
		public override void OnEnter()
		{
			int i = 0;
			bool declined = false;

			//Get the native manager:
			GameObject nativeHolder = Fsm.GetOwnerDefaultTarget(manager);
			NativeTurnbasedData nativeData = nativeHolder.GetComponent<NativeTurnbasedData>();
			UM_TBM_Match currentMatch = nativeData.currentMatch;

			//Cycle participants and check for declines:
			for (; i < currentMatch.Participants.Count; i++)
			{
				// Every participant is scanned. An ID that matches none leaves declined false and
				// sends playerNotDeclined, and once a matching entry is Declined the flag stays
				// true.
				if (playerID.Value == currentMatch.Participants[i].Playerid)
				{
					if (currentMatch.Participants[i].Status == UM_TBM_ParticipantStatus.Declined)
						declined = true;
					Debug.Log ("Player " + i + " Declined: " + declined);
				}
			}

			//Send result:
			if (declined)
				base.Fsm.Event(playerDeclined);

			else base.Fsm.Event(playerNotDeclined);
		}
	}
}
