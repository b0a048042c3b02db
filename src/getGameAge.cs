/*
 * Finds a game in the requests or the GIPs by game ID and outputs its age in whole hours, measured
 * from the request's timestamp to the current UTC time.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Returns a game's age in hours.")]
	public class getGameAge : ArrayListActions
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
		public FsmInt gameAge;
		
		
		
		
		public override void Reset()
		{
			requestBankObject = null;
			gameID = null;
			GIP = false;
			
			gameAge = null;
		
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
			
			// The timestamp is read as yyyyMMddHHmmss, the format saveLocalRequest writes from UTC
			// time. Characters 0-3 are the year, then two each for month, day, hour, minute and
			// second.
			string hold = thisRequest.creationTime;
			int year = int.Parse (hold.Substring (0,4));
			int month = int.Parse (hold.Substring (4,2));
			int date = int.Parse (hold.Substring (6,2));
			int hours = int.Parse (hold.Substring (8,2));
			int minutes = int.Parse (hold.Substring (10,2));
			int seconds = int.Parse (hold.Substring (12,2));
			System.DateTime reqDate = new System.DateTime(year,month,date,hours,minutes,seconds);
			System.DateTime dateNow = System.DateTime.UtcNow;
			
			// Convert.ToInt32 rounds the fractional hours to the nearest integer, with halves
			// going to the even number: 2.5 hours gives 2 and 3.5 gives 4.
			gameAge.Value = System.Convert.ToInt32((dateNow-reqDate).TotalHours);
			
			
			Finish();
		}
		
		
	}
}
