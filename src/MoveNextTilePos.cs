/*
 * Computes the grid position one step from a tile toward an end node, moving along whichever of x
 * or z separates them more.
 */
using UnityEngine;
using System;
using System.Linq;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Gets the position of the next tile for the player.")]
    public class MoveNextTilePos : FsmStateAction
    {
        [ActionSection("Input")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The tile to assess.")]
        [RequiredField]
        public FsmGameObject tileObject;

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The final path node.")]
        [RequiredField]
        public FsmGameObject endObject;

        [Tooltip("The size of the game crid.")]
        [RequiredField]
        public FsmFloat gridSize;

        [ActionSection("Output")]

        [Tooltip("The result.")]
        public FsmVector3 nextTilePosition;

        public override void Reset()
        {
            tileObject = null;
            endObject = null;
            gridSize = null;
            nextTilePosition = null;
        }

        public override void OnEnter()
        {
            //Get the positions of the end node and the tile.
            Vector3 pegPos = endObject.Value.transform.position;
            Vector3 tilePos = tileObject.Value.transform.position;

            //Start from the tile's own position.
            Vector3 nextPos = tilePos;
            // The offsets run from the end node to the tile; only one of x or z is changed, and y
            // keeps the tile's height.
            float x = tilePos.x - pegPos.x;
            float z = tilePos.z - pegPos.z;

            //First determine in which axis the change comes.
            if (Math.Abs(x) > Math.Abs(z))
            {
                // Example: tile (3, 0, 1), end node (0, 0, 0), gridSize 1: |x| = 3 beats |z| = 1
                // and x > 0, so the result is (2, 0, 1).
                if (x > 0)
                    nextPos.x = tilePos.x - gridSize.Value;
                else
                    nextPos.x = tilePos.x + gridSize.Value;
            }
            else
            {
                // Ties go to z: when |x| equals |z|, including a tile exactly on the end node, the
                // step is along z, and a zero z offset steps toward +z.
                if (z > 0)
                    nextPos.z = tilePos.z - gridSize.Value;
                else
                    nextPos.z = tilePos.z + gridSize.Value;
            }

            //Give caller.
            nextTilePosition.Value = nextPos;

            Finish();
        }
    }
}
