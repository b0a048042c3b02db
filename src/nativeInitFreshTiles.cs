/*
 * Restores the saved position and rotation of each tile listed in the Last Tiles ArrayList on the
 * request bank object. The first request's gameTiles supplies the saved values, and the action
 * then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("NATIVE WAIT MODE - Initialises last placed tiles only.")]
	public class NativeInitFreshTiles : ArrayListActions
	{

		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;

		public override void Reset()
		{
			requestBankObject = null;
		}

		public override void OnEnter()
		{
			int i = 0;
			GameObject requestBankGO = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank RB = requestBankGO.GetComponent<requestBank>();
			requestBank.request currentRequest = new requestBank.request();
			currentRequest = RB.requests[0];	//Only ever one request.

			//First initialise the last placed tiles.
			SetUpArrayListProxyPointer(requestBankGO, "Last Tiles");
			for (; i < proxy.arrayList.Count; i++)
			{
				GameObject tileObject = proxy.arrayList[i] as GameObject;
				Transform tileTransform = tileObject.transform;
				string tileName = tileObject.name;
				// Tiles are matched by GameObject name rather than by index, so Last Tiles may be
				// in any order. A name with no saved entry gives -1, and the indexer below then
				// throws.
				int localIndex = currentRequest.gameTiles.FindIndex(t => t.tileName == tileName);
				tileTransform.position = currentRequest.gameTiles[localIndex].tilePosition;
				tileTransform.eulerAngles = currentRequest.gameTiles[localIndex].tileEuler;
			}

			i = 0;
			Finish();
		}
	}
}
