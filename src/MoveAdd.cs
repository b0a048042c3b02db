/*
 * A PlayMaker action that appends one assessed move to the moves list of a MoveBank component,
 * then finishes at once. The bank's object comes from moveBankObject: either the owner of the
 * state machine or a game object named there. The eighteen move fields are read when the state is
 * entered and passed, in order, to the MoveBank.move constructor. MoveClear empties the same list,
 * so an assessment clears the bank first and then adds each candidate move.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Add an assessed move to the move bank.")]
    public class MoveAdd : FsmStateAction
    {
        [ActionSection("Move Bank")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the move bank.")]
        [RequiredField]
        [CheckForComponent(typeof(MoveBank))]
        public FsmOwnerDefault moveBankObject;

        [ActionSection("Move")]

        // The move's values, in the order of MoveBank.move's constructor.
        public FsmGameObject tile;
        public FsmFloat angle;
        public FsmFloat length;
        public FsmInt loops;
        public FsmInt ownedLoops;
        public FsmInt freeLoops;
        public FsmBool survive;
        public FsmInt opponentsMoved;
        public FsmInt opponentsKilled;
        public FsmBool threatened;
        public FsmFloat centreDistance;
        public FsmFloat opponentDistance;
        public FsmFloat surviveNext;
        public FsmFloat threatenedNext;
        public FsmInt movedNext;
        public FsmInt killedNext;
        public FsmInt loopsNext;
        public FsmFloat lengthNext;

        public override void Reset()
        {
            moveBankObject = null;
        }

        public override void OnEnter()
        {
            GameObject moveBank = Fsm.GetOwnerDefaultTarget(moveBankObject);
            // The arguments are positional and several neighbours share a type, such as the ints
            // loops, ownedLoops and freeLoops. A swap between two of them would still compile, so
            // keep this order the same as the constructor's. Values are copied out at entry, so
            // later changes to the variables do not reach a move already added.
            moveBank.GetComponent<MoveBank>().moves.Add(new MoveBank.move(tile.Value, angle.Value, length.Value, loops.Value, ownedLoops.Value, freeLoops.Value, survive.Value,
                opponentsMoved.Value, opponentsKilled.Value, threatened.Value, centreDistance.Value, opponentDistance.Value, surviveNext.Value, threatenedNext.Value,
                movedNext.Value, killedNext.Value, loopsNext.Value, lengthNext.Value));
            Finish();
        }
    }
}
