/*
 * Decides whether placing a tile at its current yaw matches a surviving move in the move bank, and
 * writes the answer to legal. Every move is scanned. A move matches when it names the same tile,
 * has an angle within 2 degrees of the tile's local y rotation, and survives. If no move in the
 * bank survives at all, any placement is reported legal.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Check to see if a move is legal.")]
    public class MoveCheck : FsmStateAction
    {
        [ActionSection("Data")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the move bank.")]
        [RequiredField]
        [CheckForComponent(typeof(MoveBank))]
        public FsmOwnerDefault moveBankObject;

        [Tooltip("The tile being moved.")]
        public FsmGameObject tileObject;

        [ActionSection("Return")]
        [Tooltip("Wether the move is legal or not.")]
        public FsmBool legal;

        public override void Reset()
        {
            moveBankObject = null;
            tileObject = null;
            legal = null;
        }

        public override void OnEnter()
        {
            GameObject moveBank = Fsm.GetOwnerDefaultTarget(moveBankObject);
            MoveBank bank = moveBank.GetComponent<MoveBank>();
            float testrotation = tileObject.Value.transform.localEulerAngles.y;
            // none stays true only while no move seen so far survives; illegal flips to false once
            // a matching surviving move is found.
            bool none = true; bool illegal = true;
            float angle = 0;
            foreach (MoveBank.move move in bank.moves)
            {
                if (move.survive) { none = false; }
                if (move.tile == tileObject.Value)
                {
                    // Example: a move angle of 90 and a rotation of 91 differ by 1, which is under
                    // 2, so they match. Across 0 it wraps: 0 and 359.5 differ by 0.5.
                    angle = move.angle - testrotation;
                    if (angle < 0) { angle *= -1; }
                    if (angle > 180) { angle = 360 - angle; }
                    if (angle < 2 && move.survive) { illegal = false; }
                }
            }

            // When no move in the bank survives, the result is legal whatever the tile's rotation.
            if (none && illegal) { illegal = false; }
            legal.Value = !illegal;
            Finish();
        }
    }
}
