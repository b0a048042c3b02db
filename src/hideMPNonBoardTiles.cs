/*
 * Switches off the mesh renderer of each tile whose stored position in onlineGameData has a z
 * above -46. Each such tile object is found by name under tileParent. Renderers are only ever
 * disabled here, never enabled again.
 */
using UnityEngine;
using System.Collections.Generic; //required to use KeyValuePairs

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("WAIT MODE - hides all tiles not on the board.")]
	public class hideMPNonBoardTiles : ArrayListActions
	{
		[ActionSection("Game Info")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(onlineGameData))]
		public FsmOwnerDefault onlineDataObject;

		[Tooltip("The parent object that holds all the tiles.")]
		public FsmGameObject tileParent;

		public override void Reset()
		{
			onlineDataObject = null;
			tileParent = null;
		}

		public override void OnEnter()
		{
			int i = 0;

			GameObject go = Fsm.GetOwnerDefaultTarget(onlineDataObject);
			onlineGameData onlineData = go.GetComponent<onlineGameData>();

			// Only the first 35 entries of gameTiles are checked, so the list must hold at least
			// that many, and any later entry is left as it is.
			for(i = 0; i < 35; i++)
			{
				Vector3 tilePos = onlineData.gameTiles[i].tilePosition;

				if(tilePos.z > -46f)
				{
					string tileStringName = onlineData.gameTiles[i].tileName;
					// Transform.Find matches direct children of tileParent by name, so every
					// checked tile needs a child with exactly that name.
					GameObject tilePointer = tileParent.Value.transform.Find(tileStringName).gameObject;
					
					MeshRenderer tileRenderer = tilePointer.GetComponent<MeshRenderer>();
					tileRenderer.enabled = false;
				}
			}

			Finish();
		}
	}
}
