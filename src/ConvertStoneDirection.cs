/*
 * Moves the grid coordinates one step in the named direction, changing xPosition or yPosition in
 * place, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Convert a stone's direction to X Y data for the tile effect.")]
	[System.Serializable]
	public class ConvertStoneDirection : FsmStateAction
	{
		[ActionSection("Data")]
		
		[Tooltip("The string storing the stone's direction.")]
		public FsmString direction;
		
		[Tooltip("The integer storing the stone's X position.")]
		public FsmInt xPosition;

		[Tooltip("The integer storing the stone's X position.")]
		public FsmInt yPosition;


		public override void Reset()
		{
			direction  = null;
			xPosition = null;
			yPosition = null;
		}
		
		public override void OnEnter()
		{
			// Matching is exact and case-sensitive. Any other string, including null, leaves both
			// values unchanged. For example, "Left" with x = 3 gives 2, and "Down" with y = 5
			// gives 4.
			switch (direction.Value)
			{
				case "Left":
					xPosition.Value = (xPosition.Value)-1;
				break;
				case "Right":
					xPosition.Value = (xPosition.Value)+1;
				break;
				case "Up":
					yPosition.Value = (yPosition.Value)+1;
				break;
				case "Down":
					yPosition.Value = (yPosition.Value)-1;
				break;
			}

			this.Finish();
		}
	}
}
