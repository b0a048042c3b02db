/*
 * Reports whether the stored game has finished by reading the second character of field 1 in the
 * first request's raw data.
 */
using UnityEngine;

 
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("NATIVE - Is the game done?.")]
	public class nativeGetResultsIn : ArrayListActions
	{
		[ActionSection("Input")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[ActionSection("Output")]
		
		[Tooltip("Game complete?")] 
		public FsmBool resultsIn;
		
		public override void Reset()
		{
			requestBankObject = null;
			resultsIn = null;
		}
		
		public override void OnEnter()
		{
			GameObject target = Fsm.GetOwnerDefaultTarget(requestBankObject);
			
			requestBank bank = target.GetComponent<requestBank>();
			
			requestBank.request r = new requestBank.request(); 
			r = bank.requests[0];
			
			string data = r.data;
			
			string[] splitData = data.Split(',');
			
			// The flag starts false. Only a, b or c (an ended game under one of the three win
			// rules, as buildGameData reads them) turn it true.
			resultsIn.Value = false;
			
			// Last, Longest, Most, LastWin, LongestWin, MostWin
			switch(splitData[1].Substring(1,1))
			{
			case "0":
				break;
			case "1":
				break;
			case "2":
				break;
			case "a":
				resultsIn.Value = true;
				break;
			case "b":
				resultsIn.Value = true;
				break;
			case "c":
				resultsIn.Value = true;
				break;
			}
			
			Finish();
		}
	}
}
