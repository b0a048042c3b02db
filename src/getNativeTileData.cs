/*
 * Refreshes tile data from the first request in the bank without rebuilding the game. It counts
 * tiles inside a region, then refills the Last Tiles, Last Placers and global Tiles lists.
 */
using UnityEngine;

 
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("NATIVE WAIT MODE - Gets just the tile data.")]
	public class getNativeTileData : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[ActionSection("Output")]
		
		[Tooltip("The number of tiles on the board.")] 
		public FsmInt tilesOnBoard;
		
		public override void Reset()
		{
			requestBankObject = null;
		}
		
		public override void OnEnter()
		{
			int iterator = 0;
			
			GameObject target = Fsm.GetOwnerDefaultTarget(requestBankObject);
			
			requestBank bank = target.GetComponent<requestBank>();
			
			requestBank.request r = new requestBank.request(); 
			r = bank.requests[0];
			
			Transform t1 = GameObject.Find("Tiles").transform;
			
			int tilesOn = 0;
			
			// Only the first 35 records are checked, so the 36th (DragonTile) is never counted,
			// and the request must hold at least 35 tiles. A tile counts when its stored x is
			// below 40 and its z below -46.
			for(;iterator<35;iterator++)
			{
				Vector3 vec = r.gameTiles[iterator].tilePosition;
				if(vec.x < 40 && vec.z < -46)
				{
					tilesOn++;
				}
			}
			
			tilesOnBoard.Value = tilesOn;
			iterator = 0;
			
			SetUpArrayListProxyPointer(target,"Last Tiles");
			proxy.arrayList.Clear();
			for(;iterator<r.gameLastTiles.Count;iterator++)
			{
				// Names must match children of the Tiles object.
				proxy.arrayList.Add(t1.Find(r.gameLastTiles[iterator]).gameObject);
			}
			iterator = 0;
			
			SetUpArrayListProxyPointer(target,"Last Placers");
			proxy.arrayList.Clear();
			for(;iterator<r.gameLastPlacers.Count;iterator++)
			{
				proxy.arrayList.Add(r.gameLastPlacers[iterator]);
			}
			iterator = 0;
			
			// The global list is rebuilt in request order, which is the order initNativeTiles uses
			// to set positions.
			SetUpArrayListProxyPointer(FsmVariables.GlobalVariables.FindFsmGameObject("Game Manager").Value,"Tiles");
			proxy.arrayList.Clear();
			for(;iterator<r.gameTiles.Count;iterator++)
			{
				GameObject go = t1.Find(r.gameTiles[iterator].tileName).gameObject;
				proxy.arrayList.Add(go);
			}
			iterator = 0;
			
			Finish();
		}
	}
}
