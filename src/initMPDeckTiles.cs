/*
 * Places deck tiles at their stored poses. Starting at nextTileIndex, each gameTiles entry is
 * paired by index with the Game Manager's "Tiles" array list, and that object's position and Euler
 * angles are set from the entry. Tiles below the index are left untouched.
 */
using UnityEngine;
using System.Collections.Generic; //required to use KeyValuePairs

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("WAIT MODE - Initialises the deck tiles only.")]
	public class initMPDeckTiles : ArrayListActions
	{
		[ActionSection("Game Info")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(onlineGameData))]
		public FsmOwnerDefault onlineDataObject;

		[Tooltip("The index of the top tile")]
		public FsmInt nextTileIndex;

		public override void Reset()
		{
			onlineDataObject = null;
			nextTileIndex = null;
		}

		public override void OnEnter()
		{
			int i = 0;
			
			GameObject go = Fsm.GetOwnerDefaultTarget(onlineDataObject);
			onlineGameData onlineData = go.GetComponent<onlineGameData>();
			
			// The Game Manager is found through a global FSM variable. Its "Tiles" list must be in
			// the same order as gameTiles and at least as long.
			SetUpArrayListProxyPointer(FsmVariables.GlobalVariables.FindFsmGameObject("Game Manager").Value, "Tiles");

			// With nextTileIndex 5 and 36 tiles, indices 5 to 35 are moved. setNextMPTile produces
			// such an index by counting the owned tiles.
			i = nextTileIndex.Value;

			for(; i < onlineData.gameTiles.Count; i++)
			{
				GameObject currentTile = proxy.arrayList[i] as GameObject;
				Transform tf = currentTile.transform;
				tf.position = onlineData.gameTiles[i].tilePosition;
				tf.eulerAngles = onlineData.gameTiles[i].tileEuler;

			}
			
			
			i = 0;
			Finish();
		}
	}
}
