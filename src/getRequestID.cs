/*
 * Outputs the request ID for a game ID, trying the plain requests first and falling back to the
 * GIPs when that search gives a null request ID.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Grabs the Request ID of a specific game.")]
	public class getRequestID : FsmStateAction
	{
		[ActionSection("Request Info")]
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[Tooltip("The ID of the game.")]
		public FsmString gameID;
		
		[ActionSection("Output")]
		[Tooltip("The Request ID")]
		public FsmString reqID;
		
		
		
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
			
			
			// The game ID is matched exactly, and the first matching entry in list order wins.
			string foundReqID = rB.requests.Find (g => g.gameID == gameID.Value).requestID;
			if(foundReqID == null)
			{
				foundReqID = rB.GIPs.Find (g => g.gameID == gameID.Value).requestID;
			}
			
			// The plain-request result is kept when it is non-null; otherwise the GIPs result is
			// written to reqID.
			reqID.Value = foundReqID;
			
			
			Finish();
		}
		
		
	}
}
