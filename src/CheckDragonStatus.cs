/*
 * Finds which player holds the dragon tile by scanning the Tiles list of each player in the list
 * named by reference on the Game Manager. It reports the holder, that player's index in the list,
 * the slot in the hand and whether the tile is held at all.
 */
using UnityEngine;
using System.Collections;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Grabs the status of the Dragon Tile.")]
	public class CheckDragonStatus : ArrayListActions {

		[ActionSection("Set up")]
		
		[RequiredField]
		[Tooltip("The Dragon Tile object.")]
		[CheckForComponent(typeof(PlayMakerArrayListProxy))]
		public FsmGameObject dragonTile;
		
		[RequiredField]
		[Tooltip("The Game Manager object.")]
		[CheckForComponent(typeof(PlayMakerArrayListProxy))]
		public FsmOwnerDefault gameManager;
		
		[Tooltip("The ArrayList with the Players in it.")]
		public FsmString reference;

		
		[ActionSection("Return")]
		[Tooltip("The player holding the Dragon Tile.")]
		public FsmGameObject dragonHolder;
		
		[Tooltip("The index of player holding the Dragon Tile.")]
		public FsmInt dragonHolderIndex;
		
		[Tooltip("The slot in the player's hand where the Dragon Tile is found.")]
		public FsmInt dragonHolderSlot;
		
		[Tooltip("Wether the Dragon Tile is in play.")]
		public FsmBool dragonTileOut;


		public override void Reset()
		{
			dragonTile = null;
			gameManager = null;
			reference = null;
			
			dragonHolder = null;
			dragonHolderIndex = null;
			dragonHolderSlot = null;
			dragonTileOut = null;
		}

		
		public override void OnEnter()
		{
			// If the player list cannot be found, the outputs are left as they were.
			if(SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(gameManager), reference.Value)) {
				DoArrayListCheck();
			}

			Finish();
		}


		public void DoArrayListCheck() {
			if(!isProxyValid()) return;
			
			int playerCount = proxy.arrayList.Count;
			int j = 0;
			
			GameObject player = null; 
			PlayMakerArrayListProxy playerProxy;
			
			//Reset the variables so desyncs won't occur.
			dragonHolder.Value = null;
			// When no holder is found, the outputs end as null, 0, false and 0.
			dragonHolderIndex.Value = 0;
			dragonTileOut.Value = false;
			dragonHolderSlot.Value = 0;
			
			for (j = 0; j < playerCount; j++)
			{
				player = proxy.arrayList[j] as GameObject;
				
				//Grab that player's tiles.
				playerProxy = GetArrayListProxyPointer(player, "Tiles");
				
				// The scan does not stop at a match, so if several hands contain the tile, the
				// last such player in list order is reported.
				if(playerProxy.arrayList.Contains(dragonTile.Value)) {
					dragonHolder.Value = player;
					dragonHolderIndex.Value = j;
					dragonTileOut.Value = true;
					dragonHolderSlot.Value = playerProxy.arrayList.IndexOf(dragonTile.Value);
				} 
			}
		}
	}
}
