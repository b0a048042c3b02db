/*
 * Finds a game by ID in either the plain requests or the GIPs, chosen by the GIP flag. It marks
 * the game local when its request ID starts with "Fake", the prefix saveLocalRequest gives locally
 * created requests.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Tests if a game is Local.")]
	public class detectLocalGame : ArrayListActions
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
		public FsmBool isLocal;
		
		
		
		
		public override void Reset()
		{
			requestBankObject = null;
			gameID = null;
			GIP = false;
			
			isLocal = null;
		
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
			
			
			// Only the first four characters are compared, so "Fake004" is local while a request
			// ID without that prefix is not.
			isLocal.Value = thisRequest.requestID.Substring (0,4)== "Fake";
			
			
			Finish();
		}
		
		
	}
}
