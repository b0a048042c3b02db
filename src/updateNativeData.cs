/*
 * Marks declined players in the comma-separated game data string and writes the result back to
 * both data and the manager's gameData. Player statuses come from the named ArrayList proxy on the
 * manager object, whose order is taken to match the player slots. The player count is the single
 * digit at position 2 of field 1, and field 3 holds two runs of per-player characters, each
 * noPlayers long.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Updates the native data to incorporate declined players.")]
	public class updateNativeData : ArrayListActions
	{
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the turn based data holder.")]
		[RequiredField]
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;

		[Tooltip("The array with the player statees.")]
		public FsmString playerStates;

		[Tooltip("The data to update.")]
		public FsmString data;

		public override void Reset()
		{
			manager = null;
			playerStates = null;
			data = null;
		}
		
		public override void OnEnter()
		{
			int i = 0;

			//Get the native manager:
			GameObject nativeHolder = Fsm.GetOwnerDefaultTarget(manager);
			NativeTurnbasedData nativeManager = nativeHolder.GetComponent<NativeTurnbasedData>();
			UM_TBM_Match currentMatch = nativeManager.currentMatch;

			//Populate the status array proxy:
			SetUpArrayListProxyPointer(nativeHolder, playerStates.Value);

			//Get the player amount:
			string[] localData = data.Value.Split(','); 
			// Only one character is read, so the count can only be 0 to 9.
			int noPlayers = System.Convert.ToInt32 (localData[1].Substring(2,1));
			Debug.Log ("Players: " + noPlayers);
			Debug.Log ("Status Count: " + proxy.arrayList.Count);
			Debug.Log ("Old Data: " + data.Value);
			Debug.Log ("Data Excerpt: " + localData[3]);

			//Identify any player's status = decline.
			//Players always leave the game before the declined players!
			System.Text.StringBuilder declinedString = new System.Text.StringBuilder (localData[3]);
			for(;i < noPlayers; i++)
			{
				if (i < proxy.arrayList.Count && proxy.arrayList[i] as string == "Declined")
				{
					//Set this position to X:
					declinedString[i] = 'X';
					// Each declined slot is set to X in both runs. For example, with 3 players a
					// declined player 1 changes characters 1 and 4 of field 3.
					declinedString[i + noPlayers] = 'X';
				}
			}
			i = 0;
			localData[3] = declinedString.ToString ();
			data.Value = string.Join(",", localData);
			Debug.Log ("New Data: " + data.Value);

			//Update game data in native:
			nativeManager.gameData = data.Value;
			
			Finish();
		}
	}
}
