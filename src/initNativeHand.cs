/*
 * Builds a player's hand list on playerObject from the first request in the bank. It takes every
 * tile whose owner matches that player and can hide each tile's mesh and shadows.
 */
using UnityEngine;

 
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Initialise the Player's hand for a Native TBM Match.")]
	public class initNativeHand : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault manager;
		
		[Tooltip("The player to initialise.")] 
		public FsmGameObject playerObject;
		
		[Tooltip("The corresponding player index.")] 
		public FsmInt playerIndex;
		
		[Tooltip("Hide the tile meshes?.")] 
		public FsmBool hideMesh;
		
		
		public override void Reset()
		{
			manager = null;
			playerObject = null;
			playerIndex = null;
			hideMesh = false;
		}
		
		
		public override void OnEnter()
		{
			int iterator = 0;
			
			GameObject target = Fsm.GetOwnerDefaultTarget(manager);
			
			requestBank bank = target.GetComponent<requestBank>();
			
			requestBank.request r = new requestBank.request(); 
			r = bank.requests[0];
			
			// loop thro tiles
			Transform t1 = GameObject.Find("Tiles").transform;
			SetUpArrayListProxyPointer(playerObject.Value,"Tiles");
			proxy.arrayList.Clear();
			for(;iterator<r.gameTiles.Count;iterator++)
			{
				int tileOwner = r.gameTiles[iterator].tileOwner ;
				// Owners are one-based here, so playerIndex 0 collects tiles with owner 1.
				if(tileOwner == playerIndex.Value + 1)
				{
					GameObject go = t1.Find(r.gameTiles[iterator].tileName).gameObject;
					proxy.arrayList.Add(go);
					if(hideMesh.Value)
					{
						MeshRenderer mr = go.GetComponent<MeshRenderer>();
						mr.enabled = false;
						mr.castShadows = false;
					}
				}
			}
			iterator = 0;
			
			// Pads the hand with nulls to at least three slots. A hand with three or more tiles is
			// left as it is.
			while(proxy.arrayList.Count < 3)
			{
				proxy.arrayList.Add(null);
			}
			
			Finish();
		}
	}
}
