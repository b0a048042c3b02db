/*
 * Works out which way a player's stone faces from its yaw and which grid cell it sits in, and
 * stores both on the player's PlayerData. Facing is set first because the cell offsets depend on
 * it, and nothing changes when the player has no stone.
 */
using UnityEngine;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Checks the position and orientation of the player's stone and updates the data accordingly.")]
	public class UpdatePlayerStoneData : FsmStateAction
	{
		[ActionSection("Data")]

		[Tooltip("The player object.")]
		public FsmGameObject player;

		[Tooltip("The game board.")]
		public FsmGameObject board;

		[Tooltip("The grame grid's origin on the board.")]
		public FsmVector3 origin;

		[Tooltip("The grame grid's unit size.")]
		public FsmFloat gridSize;

		public override void Reset()
		{
			player = null;
			board = null;
			origin = null;
			gridSize = null;
		}

		public override void OnEnter()
		{
			GameObject playerStone = player.Value.GetComponent<PlayerData>().PlayerStone;

			if (playerStone != null)
			{
				// Yaw from eulerAngles lies in [0, 360): under 45 or from 315 up is Right, 45–135
				// Down, 135–225 Left, 225–315 Up.
				float yRot = playerStone.transform.eulerAngles.y;

				if (yRot < 45)
				{
					player.Value.GetComponent<PlayerData>().PlayerStoneFacing = "Right";
				}
				if (yRot >= 45 && yRot < 135)
				{
					player.Value.GetComponent<PlayerData>().PlayerStoneFacing = "Down";
				}
				if (yRot >= 135 && yRot < 225)
				{
					player.Value.GetComponent<PlayerData>().PlayerStoneFacing = "Left";
				}
				if (yRot >= 225 && yRot < 315)
				{
					player.Value.GetComponent<PlayerData>().PlayerStoneFacing = "Up";
				}
				if (yRot >= 315)
				{
					player.Value.GetComponent<PlayerData>().PlayerStoneFacing = "Right";
				}

				// Generate the origin of the grid.
				float offsetX = 0.0f;
				float offsetY = 0.0f;
				float gridSizeX = gridSize.Value;

				// The grid centre is the board position plus the origin, moved half a cell along
				// +x and −z.
				Vector3 gridCenter = board.Value.transform.position + origin.Value + new Vector3 (gridSizeX/2, 0, -gridSizeX/2);

				switch(player.Value.GetComponent<PlayerData>().PlayerStoneFacing) 
				{
				case "Up":
					offsetX = 1 * gridSizeX;
					offsetY = 0.5f * gridSizeX;
					break;

				case "Down":
					offsetX = 1 * gridSizeX;
					offsetY = 1.5f * gridSizeX;
					break;

				case "Left":
					offsetX = 1.5f * gridSizeX;
					offsetY = 1 * gridSizeX;
					break;

				case "Right":
					offsetX = 0.5f * gridSizeX;
					offsetY = 1 * gridSizeX;
					break;
				}

				// Set the X and Y Coordinates.
				player.Value.GetComponent<PlayerData>().PlayerStoneX = (int) (((playerStone.transform.position.z - gridCenter.z) + offsetX) / gridSizeX);
				player.Value.GetComponent<PlayerData>().PlayerStoneY = (int) (((gridCenter.x - playerStone.transform.position.x) + offsetY) / gridSizeX);
			}

			Finish();
		}
	}
}
