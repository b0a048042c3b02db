/*
 * Maps a stone's Y rotation to one of four direction strings. Each string covers a 90-degree
 * sector centred on 0, 90, 180 or 270 degrees.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Convert a stone's angle to a direction string.")]
	[System.Serializable]
	public class ConvertStoneAngle : FsmStateAction
	{
		[ActionSection("Data")]
		
		[Tooltip("The stone to read.")]
		public FsmGameObject stone;

		[Tooltip("The string to store the stone's direction.")]
		public FsmString direction;


		public override void Reset()
		{
			direction = null;
			stone = null;
		}
		
		public override void OnEnter()
		{
			// Get the orientation.
			float angle = stone.Value.transform.eulerAngles.y;

			// Right appears twice to cover the wrap around 0, so 350 and 20 both give "Right", and
			// 100 gives "Down". The ranges don't overlap, so exactly one of these ifs assigns for
			// any angle from 0 up to 360.
			if (angle < 45f) {
				direction.Value = "Right";
			}
			if (angle >= 45f && angle < 135f) {
				direction.Value = "Down";
			}
			if (angle >= 135f && angle < 225f) {
				direction.Value = "Left";
			}
			if (angle >= 225f && angle < 315f) {
				direction.Value = "Up";
			}
			if (angle >= 315f) {
				direction.Value = "Right";
			}

			Finish();
		}
	}
}
