/*
 * Reads whose turn it is in one game. The request matching the game ID, taken from the plain
 * requests or the GIPs as the GIP flag picks, supplies its next-player index and round number to
 * the outputs.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("WAIT MODE - Looks to see who we are waiting for.")]
	public class getWhoWaitinFor : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[Tooltip("The game to get.")]
		public FsmString gameID;
		[Tooltip("Are we checking the GIPs?")]
		public FsmBool GIP;
		
		
		
		
		[ActionSection("Output")]
		[Tooltip("The index of the player whose turn it currently is.")]
		public FsmInt waitIndex;
		
		[Tooltip("The main game turn. More of a round than a turn really.")]
		public FsmInt gameTurn;
		
		
		
		public override void Reset()
		{
			requestBankObject = null;
			gameID = null;
			GIP = false;
			
			
			waitIndex = null;
			gameTurn = null;
		
		}
		
		
		public override void OnEnter()
		{
			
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
			
			
			

			// Both values are copied as stored, with no change of range, so the index follows
			// whatever numbering the request's nextPlayer holds.
			waitIndex.Value = thisRequest.nextPlayer;
			gameTurn.Value = thisRequest.gameTurn;
			
			Finish();
		}
		
		
	}
}
