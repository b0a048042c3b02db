/*
 * Splits a dot-separated string into up to three integers, v0, v1 and v2.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
    [Tooltip("Sets the position of a left anchor.")]
	public class parseVersion : FsmStateAction
	{
        [UIHint(UIHint.FsmString)]
        [Tooltip("The string to Parse.")]
        public FsmString versionString;

        [UIHint(UIHint.FsmInt)]
        public FsmInt v0;

        [UIHint(UIHint.FsmInt)]
        public FsmInt v1;

        [UIHint(UIHint.FsmInt)]
        public FsmInt v2;

		public override void Reset()
		{
            versionString = null;
            v0 = null;
            v1 = null;
            v2 = null;
		}
		
		public override void OnEnter()
		{
            string[] values = versionString.Value.Split(new char[] { '.' });
            // Parts missing from the string stay 0: "1.4" gives 1, 4, 0.
            v0.Value = 0; v1.Value = 0; v2.Value = 0;

            v0.Value = int.Parse(values[0]);
            if (values.Length > 1) v1.Value = int.Parse(values[1]);
            if (values.Length > 2) v2.Value = int.Parse(values[2]);

            Finish();
		}
	}
}
