/*
 * Stores the current UTC time as a 12-digit string of hour, minute, day, month and year, each
 * zero-padded, for GetNativeMoveWait to parse later, then finishes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("NATIVE - Gets the time stamp for the move.")]
	public class GetNativeMoveTime : FsmStateAction
	{
		//Return Variables-------------------------
		[UIHint(UIHint.Variable)]
		[Tooltip("Store Time Stamp as a string.")]
		public FsmString timeStamp;
		
		//Other------------------------------------
		public override void Reset()
		{
			timeStamp = null;
		}
		
		public override void OnEnter()
		{
			//Get time:
			System.DateTime dt = System.DateTime.UtcNow;
			// Example: hour 9, minute 5, day 3 and month 7 give the prefix 09050307, which is
			// followed by the four year digits.
			int hrs = dt.Hour;
			int min = dt.Minute;
			int day = dt.Day;
			int mon = dt.Month;
			int yr = dt.Year;
			
			//Format and return string:
			timeStamp.Value = hrs.ToString ("00") + min.ToString ("00") + day.ToString ("00") + mon.ToString ("00") + yr.ToString ("0000");
			Debug.Log ("Timestamp = " + timeStamp.Value);
			Finish();
		} 
	}
}
