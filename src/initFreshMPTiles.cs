/*
 * Moves each tile object in the owner's "Last Tiles" array list to the position and rotation
 * stored in onlineGameData for the entry with the same name. The lookup is by name, so the list's
 * order does not matter.
 */
using UnityEngine;
using System.Collections.Generic; //required to use KeyValuePairs

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("WAIT MODE - Initialises last placed tiles only.")]
	public class initFreshMPTiles : ArrayListActions
	{
		[ActionSection("Game Info")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(onlineGameData))]
		public FsmOwnerDefault onlineDataObject;


		public override void Reset()
		{
			onlineDataObject = null;
		}

		public override void OnEnter()
		{
			int i = 0;
		

			GameObject go = Fsm.GetOwnerDefaultTarget(onlineDataObject);
			onlineGameData onlineData = go.GetComponent<onlineGameData>();

			// Points the inherited proxy at the "Last Tiles" list on the same object that holds
			// onlineGameData.
			SetUpArrayListProxyPointer(go, "Last Tiles");


			for(i = 0; i < proxy.arrayList.Count; i++)
			{
				GameObject currentTile = proxy.arrayList[i] as GameObject;
				Transform tf = currentTile.transform;
				string tileName = currentTile.name;

				// Every listed tile must have a gameTiles entry with exactly its object name. If
				// several entries share that name, the first one is used.
				int index = onlineData.gameTiles.FindIndex(t => t.tileName == tileName);

				tf.position = onlineData.gameTiles[index].tilePosition;
				tf.eulerAngles = onlineData.gameTiles[index].tileEuler;
			}

			i = 0;
			Finish();
		}
	}
}
