/*
 * A PlayMaker action that empties the moves list of the MoveBank on the chosen object and finishes
 * at once, so the adds of the next assessment start from an empty bank.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Clears the move bank before the next assessment.")]
    public class MoveClear : FsmStateAction
    {
        [ActionSection("Input")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the move bank.")]
        [RequiredField]
        [CheckForComponent(typeof(MoveBank))]
        public FsmOwnerDefault moveBankObject;

        public override void Reset()
        {
            moveBankObject = null;
        }

        public override void OnEnter()
        {
            GameObject moveBank = Fsm.GetOwnerDefaultTarget(moveBankObject);
            moveBank.GetComponent<MoveBank>().moves.Clear();
            Finish();
        }
    }
}
