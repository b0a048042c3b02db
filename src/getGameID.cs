/*
 * Outputs the game ID for an exact request ID, searching the plain requests first and the GIPs
 * only when that search yields a null game ID.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Grabs the Game ID of a specific app request.")]
	public class getGameID : FsmStateAction
	{
		[ActionSection("Request Info")]
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[Tooltip("The ID of the request.")]
		public FsmString reqID;
		
		
		[ActionSection("Output")]
		[Tooltip("The Game ID")]
		public FsmString gameID;
		
		
		
		public override void Reset()
		{
			requestBankObject = null;
			reqID = null;
			
			gameID = null;
		
		}
		
		
		public override void OnEnter()
		{
			GameObject rBOb = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank rB = rBOb.GetComponent<requestBank>();
			
			// Unlike dataExists, this compares request IDs with ==, so a partial ID finds nothing.
			string foundGame = rB.requests.Find (g => g.requestID == reqID.Value).gameID;
			
			if(foundGame ==null)
			{
				// GIPs are searched second, so a request ID present in both lists takes its game
				// ID from the plain requests.
				foundGame = rB.GIPs.Find (g => g.requestID == reqID.Value).gameID;
			}
			
			gameID.Value = foundGame;
			
			Finish();
		}
		
		
	}
}
