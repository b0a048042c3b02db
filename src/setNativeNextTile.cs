/*
 * Counts the tiles in the first stored request that have an owner and writes that count as the
 * next tile index.
 */
using UnityEngine;

 
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Calculates the Next Tile Index.")]
	public class setNativeNextTile : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[Tooltip("The variable in which to store the index.")] 
		public FsmInt nextTileIndex;
		
		
		public override void Reset()
		{
			requestBankObject = null;
			nextTileIndex = null;
		}
		
		
		public override void OnEnter()
		{
			int iterator = 0;
			
			GameObject target = Fsm.GetOwnerDefaultTarget(requestBankObject);
			
			requestBank bank = target.GetComponent<requestBank>();
			
			requestBank.request r = new requestBank.request(); 
			r = bank.requests[0];
			
			int counter = 0;
			
			for(;iterator<r.gameTiles.Count;iterator++)
			{
				// Owner 0 matches no player in initNativeHand, so only tiles held by someone
				// count. Five owned tiles give an index of 5.
				if(r.gameTiles[iterator].tileOwner > 0)
				{
					counter++;
				}
			}
			iterator = 0;
			
			nextTileIndex.Value = counter;
			
			Finish();
		}
	}
}
