/*
 * Empties one of the move bank's two loop-node caches, newLoops or newLoops2, as chosen by
 * secondTile.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Clears the loop node cache.")]
    public class MoveClearLoops : FsmStateAction
    {
        [ActionSection("Input")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the move bank.")]
        [RequiredField]
        [CheckForComponent(typeof(MoveBank))]
        public FsmOwnerDefault moveBankObject;

        [Tooltip("Use the 2nd loop array.")]
        public FsmBool secondTile;

        public override void Reset()
        {
            moveBankObject = null;
            secondTile = false;
        }

        public override void OnEnter()
        {
            GameObject moveBank = Fsm.GetOwnerDefaultTarget(moveBankObject);
            // MoveLoops adds each counted node to the same list and treats a node already in it as
            // owned, so clearing before a fresh pass stops nodes from an earlier pass being
            // counted as owned.
            if (!secondTile.Value)
            {
                moveBank.GetComponent<MoveBank>().newLoops.Clear();
            }
            else
            {
                moveBank.GetComponent<MoveBank>().newLoops2.Clear();
            }
            Finish();
        }
    }
}
