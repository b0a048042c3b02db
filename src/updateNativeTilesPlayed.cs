/*
 * Copies each player's tiles-played value from the first request in the request bank onto the
 * PlayerData of the matching entry in the global Game Manager's Players list, skipping the entry
 * whose PlayerID equals myID. Entries are paired by index, so gameTilesPlayed must follow the
 * Players order and be at least as long.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("NATIVE - Updates the Tiles Played data for all players.")]
	public class updateNativeTilesPlayed : ArrayListActions
	{
		
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;

		[Tooltip("The local player. Leave blank to update all.")]
		public FsmString myID;
		
		public override void Reset()
		{
			requestBankObject = null;
		}
		
		public override void OnEnter()
		{
			GameObject requestBankGO = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank RB = requestBankGO.GetComponent<requestBank>();
			requestBank.request currentRequest = new requestBank.request();
			currentRequest = RB.requests[0];	//Only ever one request.
			GameObject gameManager = FsmVariables.GlobalVariables.FindFsmGameObject("Game Manager").Value;

			//Then update the tiles played for all players.
			SetUpArrayListProxyPointer(gameManager, "Players");
			int i = 0;
			for (; i < proxy.arrayList.Count; i++)
			{
				GameObject playerObject = proxy.arrayList[i] as GameObject;
				PlayerData pData = playerObject.GetComponent<PlayerData>();
				// With myID empty, no player is skipped unless a PlayerID is also empty.
				if (pData.PlayerID != myID.Value)	//Don't update your own score.
					pData.Tiles = currentRequest.gameTilesPlayed[i];
			}

			i = 0;
			Finish();
		}
	}
}
