/*
 * Computes the next tile index for a game as the number of its tiles that already have an owner.
 * The game is looked up by ID in the plain requests or, with GIP set, in the GIPs.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Calculates the Next Tile Index.")]
	public class setNextTile : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		[Tooltip("The game to get.")]
		public FsmString gameID;
		[Tooltip("Is it a GIP?")]
		public FsmBool GIP;
		
		
		[Tooltip("The variable in which to store the index.")]
		public FsmInt nextTileIndex;
		
		
		public override void Reset()
		{
			requestBankObject = null;
			gameID = null;
			GIP = false;
			nextTileIndex = null;
		
		}
		
		
		public override void OnEnter()
		{
			int loop = 0;
			GameObject rBOb = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank rB = rBOb.GetComponent<requestBank>();
			
			requestBank.request thisRequest = new requestBank.request();
			
			if(!GIP.Value){
			thisRequest = rB.requests.Find (g => g.gameID == gameID.Value);
			}
			else
			{
				thisRequest = rB.GIPs.Find (g => g.gameID == gameID.Value);
			}
			
			int nextIndex = 0;
			for(;loop<thisRequest.gameTiles.Count;loop++)
			{
				// Any owner value above zero counts: owners of 1, 0, 2 and 0 give an index of 2,
				// and zero or negative owners are treated as unowned.
				if(thisRequest.gameTiles[loop].tileOwner>0)
				{
				
					nextIndex++;
				}
				
			}
			
			
			loop = 0;
			
			nextTileIndex.Value = nextIndex;
			
		
			Finish();
		}
		
		
	}
}
