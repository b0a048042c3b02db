/*
 * Copies the request ID and raw data string of one game into FSM variables. The game is looked up
 * by ID in the plain requests or, when GIP is true, in the GIPs.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Grabs raw data from the request bank.")]
	public class getRawData : ArrayListActions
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
		public FsmString requestID;
		[Tooltip("The data")]
		public FsmString data;
		
		
		
		
		public override void Reset()
		{
			requestBankObject = null;
			gameID = null;
			GIP = false;
			
			requestID = null;
			data = null;
		
		}
		
		
		public override void OnEnter()
		{
			GameObject rBOb = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank rB = rBOb.GetComponent<requestBank>();
			
			requestBank.request thisRequest = new requestBank.request();
			
			// Only the list the GIP flag chooses is searched, so a game held in the other list is
			// not found here, unlike getRequestID, which falls back to the GIPs.
			if(!GIP.Value){
			thisRequest = rB.requests.Find (g => g.gameID == gameID.Value);
			}
			else
			{
				thisRequest = rB.GIPs.Find (g => g.gameID == gameID.Value);
			}
			
			
			requestID.Value = thisRequest.requestID;
			data.Value = thisRequest.data;
		
			
		
			
			
			
			Finish();
		}
		
		
	}
}
