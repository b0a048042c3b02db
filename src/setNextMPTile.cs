/*
 * Counts the tiles in onlineGameData that have an owner, meaning tileOwner above 0, and stores
 * that count as the next tile index before finishing.
 */
using UnityEngine;
using System;
using System.Collections.Generic; //required to use KeyValuePairs

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Calculates the Next Tile Index.")]
	public class setNextMPTile : ArrayListActions
	{
		[ActionSection("Game Info")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(onlineGameData))]
		public FsmOwnerDefault onlineDataObject;

		[Tooltip("The variable in which to store the index.")]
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

			int counter = 0;
			for(; i < onlineData.gameTiles.Count; i++)
			{
				if(onlineData.gameTiles[i].tileOwner > 0)
				{
					counter++;
				}
			}


			i = 0;

			// The result is the plain count of owned tiles, whatever their positions in the list,
			// so 4 owned tiles out of 36 give 4.
			nextTileIndex.Value = counter;


			Finish();
		}
	}
}
