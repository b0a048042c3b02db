/*
 * Builds an ID string from the clock and a random number, or only a three-digit random number when
 * shortGUID is set.
 */
using System;
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Generates a unique ID number")]
	public class GenerateGUID : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		[Tooltip("Store GUID as a string.")]
		public FsmString GUID;
		public FsmBool shortGUID;
		public override void Reset()
		{
			GUID = null;
			shortGUID = false;
		}

		public override void OnEnter(){
			
			int randomNumber = 0; 

			if (!shortGUID.Value) {

				// [1] Full 8 Characters + Random Padding

				randomNumber = UnityEngine.Random.Range (0, 9999);

				DateTime yearStart = new DateTime (DateTime.Now.Year, 1, 1, 0, 0, 0);

				double timeDifference = (DateTime.Now - yearStart).TotalSeconds;

				// The ID is the seconds since the year began, rounded into eight digits, followed
				// by four random digits. For example, 3.5 days in gives 302400 seconds, and with a
				// random 42 the ID is 003024000042.
				GUID.Value = timeDifference.ToString ("00000000");
				GUID.Value = GUID.Value + randomNumber.ToString ("0000");

			} 

			else {
				
				// [2] Random 3 Digits 

				randomNumber = UnityEngine.Random.Range (0, 999);
				GUID.Value = randomNumber.ToString ("000");
			}

			Finish ();
		}

	}
}
