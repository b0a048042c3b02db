/*
 * Picks the colour with the highest of eight integer counts and writes its name to output, or
 * "none" when all eight counts are equal. Each colour name is paired with its count, the pairs are
 * sorted ascending by count, and the last pair is taken.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Sorts the players based on the game mode.")]
	public class PopularStone : FsmStateAction
	{
		[ActionSection("Set up")]
		public FsmInt red;
		public FsmInt orange;
		public FsmInt yellow; 
		public FsmInt green; 
		public FsmInt blue;
		public FsmInt black;
		public FsmInt grey;
		public FsmInt white;

		[ActionSection("Output")]
		public FsmString output;
		

		public override void Reset()
		{
			red = null;
			orange = null;
			yellow = null;
			green = null;
			blue = null;
			black = null;
			grey = null;
			white = null;
			output = null;

		}

		public override void OnEnter()
		{
			stoner[] list = new stoner[] {
				new stoner("red", red.Value),
				new stoner("orange", orange.Value),
				new stoner("yellow", yellow.Value),
				new stoner("green", green.Value),
				new stoner("blue", blue.Value),
				new stoner("black", black.Value),
				new stoner("grey", grey.Value),
				new stoner("white", white.Value)};

			// Array.Sort is not a stable sort, so when two or more colours tie for the highest
			// count, this list order doesn't decide which name ends up last.
			System.Array.Sort (list, delegate (stoner x, stoner y) {
				return x.count.CompareTo(y.count);
			});

			// Compares the FsmInt values directly rather than the sorted list. For example, all
			// eight at 3 gives "none", while seven at 3 and one at 4 gives that one colour.
			bool arrayEqual = red.Value == orange.Value && red.Value == yellow.Value && red.Value == green.Value && red.Value == blue.Value && red.Value == black.Value && red.Value == grey.Value && red.Value == white.Value;

			if (arrayEqual) {
				output.Value = "none";
			} else {
				output.Value = list[7].name;
			}


			Finish ();

		}

	}
}
