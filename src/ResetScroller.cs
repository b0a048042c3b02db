/*
 * Returns an NGUI UIScrollView to its reset position through ResetPosition, once on entering the
 * state or every frame when everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Resets an NGUI Scroller.")]
    public class ResetScroller : FsmStateAction
    {
        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The object to Reset.")]
        public FsmGameObject targetObject;

        public bool everyFrame;

        public override void Reset()
        {
            targetObject = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            resetScroller();
            // Without everyFrame the action finishes immediately; with it, OnUpdate calls
            // ResetPosition again each frame.
            if (!everyFrame)
            {
                Finish();
                return;
            }
        }

        public override void OnUpdate()
        {
            resetScroller();
        }

        private void resetScroller()
        {
            // targetObject must carry a UIScrollView component.
            targetObject.Value.GetComponent<UIScrollView>().ResetPosition();
        }
    }
}
