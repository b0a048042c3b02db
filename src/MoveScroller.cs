/*
 * Shifts an NGUI UIScrollView by targetPosition, once on entering the state or on every frame when
 * everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Moves an NGUI Scroller.")]
    public class MoveScroller : FsmStateAction
    {
        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The object to move.")]
        public FsmGameObject targetObject;

        public FsmVector3 targetPosition;

        public bool everyFrame;

        public override void Reset()
        {
            targetObject = null;
            targetPosition = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            moveScroller();
            // With everyFrame unset the action finishes at once; otherwise OnUpdate repeats the
            // move each frame until the state exits.
            if (!everyFrame)
            {
                Finish();
                return;
            }
        }

        public override void OnUpdate()
        {
            moveScroller();
        }

        private void moveScroller()
        {
            // MoveRelative adds an offset, so repeated calls accumulate.
            targetObject.Value.GetComponent<UIScrollView>().MoveRelative(targetPosition.Value);
        }
    }
}
