using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Disables the mesh renderer of every deck tile whose saved position is off the board.
	/// </summary>
	[ActionCategory("Thunderbox")]
	[Tooltip("NATIVE WAIT MODE - hides all tiles not on the board.")]
	public class hideNativeNonBoardTiles : ArrayListActions
	{
		
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;

		[Tooltip("The parent object that holds all the tiles.")]
		public FsmGameObject tileParent;
		
		public override void Reset()
		{
			requestBankObject = null;
			tileParent = null;
		}
		
		public override void OnEnter()
		{
			//First identify all tiles not on the board and hide them.
			int i = 0;
			GameObject requestBankGO = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank RB = requestBankGO.GetComponent<requestBank>();
			requestBank.request currentRequest = new requestBank.request();
			currentRequest = RB.requests[0];	//Only ever one request.

			// The first 35 gameTiles entries are always read, so gameTiles must hold at least 35.
			for (; i < 35; i++)	//35 here is the deck size. We still want to hide white tiles.
			{
				Vector3 tilePos = currentRequest.gameTiles[i].tilePosition;
				// The bound is strict: z = -46 stays visible, z = -45.9 is hidden.
				if (tilePos.z > -46.0)	//Not on or in front of the board.
				{
					string localName = currentRequest.gameTiles[i].tileName;
					// Found by exact name among tileParent's direct children. Only the renderer is
					// switched off; the object stays active, and nothing here turns it back on.
					GameObject localTile = tileParent.Value.transform.Find(localName).gameObject;
					MeshRenderer meshRend = localTile.GetComponent<MeshRenderer> ();
					meshRend.enabled = (false);
				}
			}
			Finish();
		}
	}
}
