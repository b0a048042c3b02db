/*
 * Moves and rotates the deck tiles from nextTileIndex onward to the positions and angles saved in
 * the first request of the request bank. Tiles come from the Tiles list on the global Game Manager
 * object and are matched to saved entries by index, so both lists must share the same order and
 * Tiles must be at least as long as gameTiles.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("NATIVE WAIT MODE - Initialises the deck tiles only.")]
	public class initNativeDeckTiles : ArrayListActions
	{

		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;

		[Tooltip("The index of the top tile")]
		public FsmInt nextTileIndex;

		public override void Reset()
		{
			requestBankObject = null;
			nextTileIndex = null;
		}

		public override void OnEnter()
		{
			int i = 0;
			GameObject requestBankGO = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank RB = requestBankGO.GetComponent<requestBank>();
			requestBank.request currentRequest = new requestBank.request();
			currentRequest = RB.requests[0];	//Only ever one request.
			GameObject gameManager = FsmVariables.GlobalVariables.FindFsmGameObject("Game Manager").Value;

			//First position and turn all the deck tiles.
			SetUpArrayListProxyPointer(gameManager, "Tiles");
			i = nextTileIndex.Value;
			// Tiles below nextTileIndex stay where they are, and a start index at or past
			// gameTiles.Count makes the loop do nothing.
			for (; i < currentRequest.gameTiles.Count; i++)
			{
				GameObject tileObject = proxy.arrayList[i] as GameObject;
				Transform tileTransform = tileObject.transform;
				tileTransform.position = currentRequest.gameTiles[i].tilePosition;
				tileTransform.eulerAngles = currentRequest.gameTiles[i].tileEuler;
			}

			i = 0;
			Finish();
		}
	}
}
