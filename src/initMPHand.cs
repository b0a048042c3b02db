/*
 * Rebuilds one player's hand. The player's "Tiles" array list is cleared and refilled with every
 * scene tile that onlineGameData marks as owned by that player, and the meshes of those tiles can
 * optionally be hidden. The list is then padded with nulls. Tile objects are found by name under a
 * scene object called "Tiles".
 */
using UnityEngine;
using System;
using System.Collections.Generic; //required to use KeyValuePairs

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Initialise the Player's Hand.")]
	public class initMPHand : ArrayListActions
	{
		[ActionSection("Game Info")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(onlineGameData))]
		public FsmOwnerDefault onlineDataObject;

		[Tooltip("The player to initialise.")]
		public FsmGameObject playerObject;
		[Tooltip("The corresponding player index.")]
		public FsmInt playerIndex;

		[Tooltip("Hide the tile meshes?.")]
		public FsmBool hideMesh;

		public override void Reset()
		{
			onlineDataObject = null;
			playerObject = null;
			playerIndex = null;
			hideMesh = false;
		}

		public override void OnEnter()
		{
			int i = 0;
			
			GameObject go = Fsm.GetOwnerDefaultTarget(onlineDataObject);
			onlineGameData onlineData = go.GetComponent<onlineGameData>();
			// GameObject.Find only returns active objects, so an active object named "Tiles" must
			// exist, and each tile name must be one of its direct children.
			Transform tileParent = GameObject.Find("Tiles").transform;

			
			SetUpArrayListProxyPointer(playerObject.Value, "Tiles");


			//Empty the Tiles
			proxy.arrayList.Clear();

			for(; i < onlineData.gameTiles.Count; i++)
			{
				int currentTileOwner = onlineData.gameTiles[i].tileOwner;



				// tileOwner counts from one and 0 means no owner, so player index 0 matches owner
				// 1 and index 2 matches owner 3.
				if(currentTileOwner == playerIndex.Value + 1)
				{
					GameObject tilePointer = tileParent.Find(onlineData.gameTiles[i].tileName).gameObject;

					proxy.arrayList.Add(tilePointer);

					// Hiding turns off both the renderer and its shadow casting, so a hidden tile
					// casts no shadow either.
					if(hideMesh.Value)
					{
						MeshRenderer tileRenderer = tilePointer.GetComponent<MeshRenderer>();
						tileRenderer.enabled = false;
						tileRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					}
				}


			}

			i = 0;

			// Pads the hand to at least three slots: one owned tile gives [tile, null, null]. Four
			// owned tiles stay as four entries, with no trimming.
			while(proxy.arrayList.Count < 3)
			{
				proxy.arrayList.Add(null);
			}

			Finish();
		}
	}
}
