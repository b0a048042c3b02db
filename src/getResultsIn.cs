/*
 * Reports whether a game's results are in by copying the ended flag of the request that matches
 * the game ID, taken from the plain requests or, with GIP set, from the GIPs.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Are the results in?")]
	public class getResultsIn : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		[Tooltip("The game to get.")]
		public FsmString gameID;
		[Tooltip("GIP?")]
		public FsmBool GIP;
		
		
		[ActionSection("Output")]
		[Tooltip("The ID of the request")]
		public FsmBool resultsIn;
		
		
		
		
		public override void Reset()
		{
			requestBankObject = null;
			gameID = null;
			GIP = false;
			
			resultsIn = null;
		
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
			

			// The output mirrors the stored flag directly; this action sends no events, so a
			// following state must read resultsIn to branch.
			resultsIn.Value = thisRequest.ended;
	
			Finish();
		}
		
		
	}
}
