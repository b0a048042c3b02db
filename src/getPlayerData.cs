/*
 * Fills two PlayMaker array lists on the manager object with one entry per player, using the
 * manager's NativeTurnbasedData arrays: names go in one list and IDs in the other. playerCount
 * sets how many entries each list gets, whatever the array lengths. Missing or blank names get a
 * localized opponent label, and missing IDs get placeholders that getPlayerPic understands.
 * Finishes in the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile Multiplayer")]
	[Tooltip("Grab the Player Data Lists into FSM Arrays.")]
	public class getPlayerData : ArrayListActions
	{

		[ActionSection("Set Up")]

		[Tooltip("The TBM Manager.")]
		[CheckForComponent(typeof(NativeTurnbasedData))]
		[CheckForComponent(typeof(PlayMakerArrayListProxy))]
		public FsmOwnerDefault manager;

		[Tooltip("The name of the Player Name Arrray.")]
		public FsmString nameArray;

		[Tooltip("The name of the Player ID Arrray.")]
		public FsmString IDArray;

		[Tooltip("The player count.")]
		public FsmInt playerCount;


		public override void Reset()
		{
			
			manager=null;
			nameArray=null;
			IDArray = null;
			playerCount = 0;

			
		}

		
		public override void OnEnter() {


			NativeTurnbasedData data = Fsm.GetOwnerDefaultTarget(manager).GetComponent<NativeTurnbasedData>();

			Debug.Log("Players = "+playerCount.Value);
			
			Debug.Log("Player IDs = "+data.playerID.Length);
			
			Debug.Log("Player Names = "+data.playerName.Length);

			// SetUpArrayListProxyPointer points the shared proxy field at the list with the given
			// name; when it returns false that list is skipped.
			if(SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(manager),nameArray.Value))
			{

				proxy.arrayList.Clear();

				// For example, playerCount 3 with two known names gives name, name, opponent
				// label.
				for (int i = 0; i < playerCount.Value; i++) 
				{
					Debug.Log ("Player Names I = "+i);
					if(i>=data.playerName.Length)
					{
					Debug.Log ("Player Names I = TOO BIG");
						proxy.arrayList.Add(I2.Loc.ScriptLocalization.Get("tbm_opponent"));
					}
					else
					{
						Debug.Log ("Player Names I = OK");

							if (data.playerName [i] == null || data.playerName [i] == string.Empty)
							{
								proxy.arrayList.Add (I2.Loc.ScriptLocalization.Get ("tbm_opponent"));
							} 
							else
							{
								proxy.arrayList.Add (data.playerName [i]);
							}
						
					}

					
					
					
				}


			}



			if(SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(manager),IDArray.Value))
			{
				
				proxy.arrayList.Clear();
				
				for (int i = 0; i < playerCount.Value; i++) 
				{
				Debug.Log ("Player ID I = "+i);
					// Slots beyond the ID array get "automatch", which getPlayerPic turns straight
					// into its fail event.
					if(i>=data.playerID.Length)
					{
					Debug.Log ("Player ID I = TOO BIG");
							proxy.arrayList.Add ("automatch");
					}
					else
					{
						Debug.Log ("Player ID I = OK");
					
							// Unknown IDs become "auto,<gameID>,<participant ID>". For example, gameID
							// 42 and participant p_2 give "auto,42,p_2", and getPlayerPic reads the
							// third field as the participant ID.
							if (data.playerID [i] == "-1" || data.playerID [i] == string.Empty || data.playerID [i] == null) {
								// Participants is indexed with the same i, so it must hold at
								// least as many entries as the slot being filled.
								proxy.arrayList.Add ("auto,"+data.gameID +","+ data.currentMatch.Participants [i].Id);
							} else {
								
								proxy.arrayList.Add (data.playerID [i]);
							}
						
						
					}
					
					
					
					
				}
				
				
			}
			
			

			
			Finish();
		}
	}
}
