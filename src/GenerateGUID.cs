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
			
			int _ = 0; 

			if (!shortGUID.Value) {

				// [1] Full 8 Characters + Random Padding

				_ = UnityEngine.Random.Range (0, 9999);

				// Seconds since 1 January of the current local year, then four random digits;
				// midnight on 2 January gives 86400, so 00086400 plus e.g. 0042.
				int NOW_YEAR_FIRST = DateTime.Now.Year;
				DateTime NOW_YEAR_DATE = new DateTime (NOW_YEAR_FIRST, 1, 1, 0, 0, 0);

				double _timeDifference = (DateTime.Now - NOW_YEAR_DATE).TotalSeconds;

				GUID.Value = _timeDifference.ToString ("00000000");
				GUID.Value = GUID.Value + _.ToString ("0000");

			} 

			else {
				
				// [2] Random 3 Digits 

				_ = UnityEngine.Random.Range (0, 999);
				// Three digits with leading zeros, e.g. 7 gives 007.
				GUID.Value = _.ToString ("000");
			}

			Finish ();
		}

	}
}
