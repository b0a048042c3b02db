/*
 * Looks up a request bank for a request ID or a game ID, reports whether the match sits in the
 * GIPs list, and sends inBank or notInBank. Request IDs match by substring, and the found entry's
 * full ID is written back into requestID; game IDs match exactly. GIPs are searched before the
 * plain requests, and a GIP match also counts as being in the bank.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Checks if a specific game exists.")]
	public class dataExists : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[Tooltip("The ID of the request.")]
		public FsmString requestID;
		[Tooltip("The ID of the game.")]
		public FsmString gameID;
		
		[ActionSection("Output")]
		[Tooltip("Returns TRUE if the game is a GIP.")]
		public FsmBool isGIP;
	
		[ActionSection("Events")]
		
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event if the req. exists.")]
		public FsmEvent inBank;
		
		[UIHint(UIHint.FsmEvent)]
		[Tooltip("Send the following event if the req. doesn't exist.")]
		public FsmEvent notInBank;
		
		
		
		
		public override void Reset()
		{
			requestBankObject = null;
			
			requestID = null;
			gameID = null;
			isGIP = null;
			
			inBank = null;
			notInBank = null;
		
		}
		
		
		public override void OnEnter()
		{
			GameObject rBOb = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank rB = rBOb.GetComponent<requestBank>();
			
			bool existsInGIPs=false;
			bool existsInBank = false;
			
			// A null or empty request ID skips this check, and both flags then stay false unless
			// the game ID check below sets them.
			if(requestID.Value != null && requestID.Value!= string.Empty)
			{
				// Contains matches part of an ID: an input of "123" finds a stored "abc123", and
				// that full ID replaces the input below.
				existsInGIPs = rB.GIPs.Exists (g => g.requestID.Contains(requestID.Value));
				
				if(!existsInGIPs)
				{
				
					existsInBank = rB.requests.Exists (g => g.requestID.Contains(requestID.Value));
				if(existsInBank)
				{
				requestID.Value = rB.requests.Find (g => g.requestID.Contains(requestID.Value)).requestID;
				}
				}
				else
				{
					existsInBank = true;
					requestID.Value = rB.GIPs.Find (g => g.requestID.Contains(requestID.Value)).requestID;
				}
				
				
			}
			
			// When both IDs are given, this check runs second and overwrites both flags, so the
			// game ID decides the result.
			if(gameID.Value != null && gameID.Value!= string.Empty)
			{
			existsInGIPs = rB.GIPs.Exists (g => g.gameID == gameID.Value);
			
			if(!existsInGIPs)
			{
				
					existsInBank = rB.requests.Exists (g => g.gameID == gameID.Value);
			}
			else
			{
				existsInBank = true;
				
			}
			
			}
			
			isGIP.Value =existsInGIPs;
			
			// With neither ID set, existsInBank stays false and notInBank is sent.
			if(existsInBank)
			{
				if(inBank!=null){Fsm.Event (inBank);}
				
			}
			else
			{
				if(notInBank!=null){Fsm.Event(notInBank);}
				
			}
			
			
			Finish();
		}
		
		
	}
}
