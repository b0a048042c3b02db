using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Gets the stauts of players and passes it to a string array.")]
	public class getNativeDeclinee : ArrayListActions
	{
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the turn based data holder.")]
		[RequiredField]
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;

		[Tooltip("The name of the first declinee.")]
		public FsmString declinee;

		public override void Reset()
		{
			manager = null;
			declinee = null;
		}
		
		public override void OnEnter()
		{
			int i = 0;
			
			//Get the native manager:
			GameObject nativeHolder = Fsm.GetOwnerDefaultTarget(manager);
			NativeTurnbasedData nativeManager = nativeHolder.GetComponent<NativeTurnbasedData>();
			UM_TBM_Match currentMatch = nativeManager.currentMatch;

			//Clear the declinee.
			declinee.Value = string.Empty;

			//We don't need to send the AI user to the second invite panel, because we already know who is
			//invited to the game. This was a mid-game issue. Mid game invitees only become a participant once 
			//they're accepted.
			for (; i < currentMatch.Participants.Count; i++)
			{
				// Unlike getNativePlayerStatus, a forfeit counts here as well as a decline, which
				// covers players who leave mid game.
				if (currentMatch.Participants[i].Status == UM_TBM_ParticipantStatus.Declined || currentMatch.Participants[i].Outcome == UM_TBM_Outcome.Forfeit)
				{
					// declinee is cleared before the loop, so the first such participant in order
					// wins. It stays empty if none declined or forfeited.
					if (declinee.Value == string.Empty)
					{
						declinee.Value = currentMatch.Participants[i].DisplayName;
						Debug.Log("Declinee: " + declinee.Value);
					}
				}
			}
			
			Finish();
		}
	}
}
