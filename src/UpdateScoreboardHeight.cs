/*
 * Sizes a scoreboard background sprite for a player count as 96 per player, 16 per player after
 * the first, plus 84, so 4 players give 384 + 48 + 84 = 516.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Updates the Facebook Scoreboard Height.")]
	public class UpdateScoreboardHeight : FsmStateAction
	{
		[ActionSection("Required Data")]

		[RequiredField]
		[Tooltip("The panel to be updated.")]
		public FsmGameObject background;

		[UIHint(UIHint.FsmInt)]
		[Tooltip("The number of players.")]
		[RequiredField]
		public FsmInt playerCount;

		public override void Reset()
		{
			background = null;
			playerCount = null;
		}
		
		public override void OnEnter()
		{
			// A count of 0 still gives 68, because the second term becomes −16.
			int height = playerCount.Value * 96 + (playerCount.Value - 1) * 16 + 84;
			background.Value.GetComponent<UISprite> ().height = height;
			
			Finish();
		}
	}
}
