/*
 * Turns an FSM colour into a bracketed six-digit hex string, then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
	using UnityEngine;
	using System.Text;

	[ActionCategory("Tordevik")]
	[Tooltip("Converts a colour to a hex value.")]
	public class ColourToHex : FsmStateAction
	{
		public FsmColor colourIn;
		
		public FsmString stringOut;

		public override void Reset()
		{
			colourIn = null;
			stringOut = null;
		}
		
		public override void OnEnter()
		{
			stringOut.Value = ColorToHex(colourIn.Value);
			Finish();
		}
		
		/// <summary>
		/// The Color argument is converted to Color32, which scales each 0–1 channel to a 0–255
		/// byte, and alpha is dropped. For example, pure red gives "[FF0000]", and "X2" pads a
		/// channel of 10 to "0A".
		/// </summary>
		private string ColorToHex(Color32 color)
		{
		    StringBuilder str = new StringBuilder("[");
		    str.Append(color.r.ToString("X2"));
		    str.Append(color.g.ToString("X2"));
		    str.Append(color.b.ToString("X2"));
		    str.Append("]");
		    return str.ToString();
		}
	}
}
