/*
 * Parses a 12-character timestamp in the hour, minute, day, month, year layout that
 * GetNativeMoveTime writes, and stores the whole hours elapsed since then in timeDifference. Any
 * parse or range failure stores 0 instead, and the action finishes on entry either way.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("NATIVE - Returns the difference in hours.")]
	public class GetNativeMoveWait : FsmStateAction
	{
		//Inputs-----------------------------------
		[UIHint(UIHint.FsmString)]
		[Tooltip("The time stamp string.")]
		public FsmString timeStamp;
		
		//Return Variables-------------------------
		[UIHint(UIHint.FsmInt)]
		[Tooltip("The time stamp string.")]
		public FsmInt timeDifference;
		
		//Other------------------------------------
		public override void Reset()
		{
			timeStamp = null;
			timeDifference = null;
		}
		
		public override void OnEnter()
		{
			try {
				//Format back to date-time:
				string hrs = timeStamp.Value.Substring(0, 2);
				string min = timeStamp.Value.Substring(2, 2);
				string day = timeStamp.Value.Substring(4, 2);
				string mon = timeStamp.Value.Substring(6, 2);
				string yr = timeStamp.Value.Substring(8, 4);
				// Seconds are fixed at 0, and the value is subtracted directly from UtcNow.
				// Convert.ToInt32 rounds the hour span to the nearest integer with ties to even,
				// so 2.5 h gives 2 and 2.6 h gives 3.
				System.DateTime moveTime = new System.DateTime (System.Int32.Parse (yr), System.Int32.Parse (mon), System.Int32.Parse (day), System.Int32.Parse (hrs), System.Int32.Parse (min), 0);
				
				//Get time:
				System.DateTime curTime = System.DateTime.UtcNow;
				
				//Difference:
				int diffHrs = System.Convert.ToInt32((curTime - moveTime).TotalHours);
				
				//Return value:
				timeDifference.Value = diffHrs;
				Debug.Log ("Time Differnece = " + diffHrs);
			}

			catch {
				// Reached on a string shorter than 12 characters, non-digit text, an impossible
				// date or a null timeStamp value; 0 is also what a move under half an hour old
				// yields.
				timeDifference.Value = 0;
				Debug.Log ("Time Differnece = ERR!");
			}

			Finish();
		} 
	}
}
