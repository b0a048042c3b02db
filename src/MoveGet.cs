/*
 * Copies the tile and angle of the move at moveIndex in the bank's moves list into FSM variables;
 * after MoveSort has run, index 0 is the move that sort ranks first.
 */
using UnityEngine;
using System.Linq;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Pull a move from the move bank.")]
    public class MoveGet : FsmStateAction
    {
        [ActionSection("Move Bank")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the move bank.")]
        [RequiredField]
        [CheckForComponent(typeof(MoveBank))]
        public FsmOwnerDefault moveBankObject;

        [Tooltip("The move to pull.")]
        public FsmInt moveIndex;

        [ActionSection("Return")]

        [Tooltip("The tile.")]
        public FsmGameObject tile;

        [Tooltip("The angle.")]
        public FsmFloat angle;

        public override void Reset()
        {
            moveBankObject = null;
            moveIndex = 0;

            tile = null;
            angle = null;
        }

        public override void OnEnter()
        {
            //Get the gameobject specified.
            GameObject moveBank = Fsm.GetOwnerDefaultTarget(moveBankObject);
            MoveBank bank = moveBank.GetComponent<MoveBank>();
            // moveIndex indexes the list directly, so it must lie between 0 and moves.Count - 1;
            // MoveSort's lastMoveIndex gives the top of that range, and its lastSafeMoveIndex is
            // -1 when no move survives.
            tile.Value = bank.moves[moveIndex.Value].tile;
            angle.Value = bank.moves[moveIndex.Value].angle;
            
            Finish();
        }

    }
}
