/*
 * Provides three PlayMaker actions for NGUI widgets. Two of them start HOTween colour tweens, one
 * on a UISprite and one on a UITexture. Each sets the start colour, tweens the color property to
 * the end colour and finishes the action straight away. Later, from the tween's completion
 * callback, each can deactivate the target and then raises sendEvent. The third action sets a
 * UIPanel's rectangle in one step.
 */
using UnityEngine;
using Holoville.HOTween.Core;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Tweens an NGUI sprite between two colours.")]
    public class NGUIColourTween : FsmStateAction
    {
        /// <summary>
        /// Holds the target captured in OnEnter; TweenDone overwrites it with the object passed
        /// back through the completion parameters, which is the one captured for that tween.
        /// </summary>
        private GameObject cachedObject;

        [ActionSection("Target")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The sprite to tween.")]
        public FsmGameObject targetObject;

        [ActionSection("Tween")]

        [Tooltip("The name of the tween, for use later.")]
        public FsmString ID;

        [Tooltip("The starting colour.")]
        public FsmColor start;

        [Tooltip("The final colour.")]
        public FsmColor end;

        [Tooltip("The length of time the tween will last, in seconds.")]
        public FsmFloat duration;

        [Tooltip("The delay before the tween starts, in seconds.")]
        public FsmFloat delay;

        [Tooltip("Set if you want the tween to play automatically.")]
        public FsmBool autoStart;

        [Tooltip("Set if you want the tween to ease in and out using smoothing.")]
        public FsmBool smooth;

        [Tooltip("The type of smoothing you want to use.")]
        public Holoville.HOTween.EaseType smoothtype;

        [ActionSection("On Completion")]

        [Tooltip("Set if you want the tween to be destroyed on completion.")]
        public FsmBool autoDestruct;

        [Tooltip("Set if you want the panel to be disabled on completion.")]
        public FsmBool autoDisable;

        [UIHint(UIHint.FsmEvent)]
        [Tooltip("Send the following event on completion.")]
        public FsmEvent sendEvent;

        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;



        public override void Reset()
        {
            targetObject = null;
            ID = null;
            // The defaults give a five-second tween from black to white with EaseOutCubic easing,
            // starting at once and removed when done.
            start = Color.black;
            end = Color.white;
            duration = 5;
            delay = 0;
            autoStart = true;
            autoDestruct = true;
            smooth = true;
            smoothtype = Holoville.HOTween.EaseType.EaseOutCubic;
            sendEvent = null;
            eventTarget = null;
            autoDisable = false;
        }

        public override void OnEnter()
        {
            cachedObject = targetObject.Value;
            // The sprite is set to the start colour first, so the tween runs from start to end
            // even if the sprite held another colour.
            targetObject.Value.GetComponent<UISprite>().color = start.Value;

            Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();

            parms.Id(ID.Value);
            // HOTween tweens the member named color on the UISprite toward end.Value over duration
            // seconds.
            parms.Prop("color", end.Value);
            parms.Delay(delay.Value);

            // With autoStart off, the tween is created paused and stays paused until something
            // resumes it.
            if (!autoStart.Value) parms.Pause(true);
            parms.AutoKill(autoDestruct.Value);

            // Without smooth no ease is set, so HOTween's default ease applies.
            if (smooth.Value) parms.Ease(smoothtype);
            // The target is passed as a callback parameter so TweenDone acts on the object this
            // tween was started for, even if OnEnter has since run again for another target.
            parms.OnComplete(new TweenDelegate.TweenCallbackWParms(TweenDone), new object[] { cachedObject });
            Holoville.HOTween.HOTween.To(targetObject.Value.GetComponent<UISprite>(), duration.Value, parms);

            // Finish is called without waiting; the tween runs on its own, and completion work
            // happens only in TweenDone.
            Finish();
        }

        /// <summary>
        /// Called by HOTween when the tween completes; deactivates the target if autoDisable is
        /// set, then sends sendEvent to eventTarget.
        /// </summary>
        public void TweenDone(Holoville.HOTween.TweenEvent data)
        {
            cachedObject = data.parms[0] as GameObject;

            if (autoDisable.Value) cachedObject.SetActive(false);

            Fsm.Event(eventTarget, sendEvent);
        }



    }

    /// <summary>
    /// Applies x, y, width and height to the target UIPanel through SetRect in one call and
    /// finishes.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Sets a panels rectangle.")]
    public class NGUISetRect : FsmStateAction
    {
        [ActionSection("Target")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The sprite to tween.")]
        [CheckForComponent(typeof(UIPanel))]
        public FsmGameObject targetPanel;

        [ActionSection("New values")]
        public FsmFloat x;
        public FsmFloat y;
        public FsmFloat width;
        public FsmFloat height;

        public override void Reset()
        {
            targetPanel = null;
            // All four default to 0, so values left unset pass zeros to SetRect.
            x = 0;
            y = 0;
            width = 0;
            height = 0;
        }

        public override void OnEnter()
        {
            targetPanel.Value.GetComponent<UIPanel>().SetRect(x.Value, y.Value, width.Value, height.Value);
            Finish();
        }
    }

    /// <summary>
    /// Follows the same flow as NGUIColourTween, but the start colour and the tween act on a
    /// UITexture.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Tweens an NGUI sprite between two colours.")]
    public class NGUITextureTween : FsmStateAction
    {
        private GameObject cachedObject;

        [ActionSection("Target")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The sprite to tween.")]
        public FsmGameObject targetObject;

        [ActionSection("Tween")]

        [Tooltip("The name of the tween, for use later.")]
        public FsmString ID;

        [Tooltip("The starting colour.")]
        public FsmColor start;

        [Tooltip("The final colour.")]
        public FsmColor end;

        [Tooltip("The length of time the tween will last, in seconds.")]
        public FsmFloat duration;

        [Tooltip("The delay before the tween starts, in seconds.")]
        public FsmFloat delay;

        [Tooltip("Set if you want the tween to play automatically.")]
        public FsmBool autoStart;

        [Tooltip("Set if you want the tween to ease in and out using smoothing.")]
        public FsmBool smooth;

        [Tooltip("The type of smoothing you want to use.")]
        public Holoville.HOTween.EaseType smoothtype;

        [ActionSection("On Completion")]

        [Tooltip("Set if you want the tween to be destroyed on completion.")]
        public FsmBool autoDestruct;

        [Tooltip("Set if you want the panel to be disabled on completion.")]
        public FsmBool autoDisable;

        [UIHint(UIHint.FsmEvent)]
        [Tooltip("Send the following event on completion.")]
        public FsmEvent sendEvent;

        [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;



        public override void Reset()
        {
            targetObject = null;
            ID = null;
            start = Color.black;
            end = Color.white;
            duration = 5;
            delay = 0;
            autoStart = true;
            autoDestruct = true;
            smooth = true;
            smoothtype = Holoville.HOTween.EaseType.EaseOutCubic;
            sendEvent = null;
            eventTarget = null;
            autoDisable = false;
        }

        public override void OnEnter()
        {
            cachedObject = targetObject.Value;
            // The target must carry a UITexture; the start colour is applied to it before the
            // tween is built.
            targetObject.Value.GetComponent<UITexture>().color = start.Value;

            Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();

            parms.Id(ID.Value);
            parms.Prop("color", end.Value);
            parms.Delay(delay.Value);

            if (!autoStart.Value) parms.Pause(true);
            parms.AutoKill(autoDestruct.Value);

            if (smooth.Value) parms.Ease(smoothtype);
            parms.OnComplete(new TweenDelegate.TweenCallbackWParms(TweenDone), new object[] { cachedObject });
            // The tween targets the UITexture component, whose color member is animated.
            Holoville.HOTween.HOTween.To(targetObject.Value.GetComponent<UITexture>(), duration.Value, parms);

            Finish();
        }

        /// <summary>
        /// Completion callback, as in NGUIColourTween: recovers the target from the parameters,
        /// deactivates it if autoDisable is set, and raises sendEvent.
        /// </summary>
        public void TweenDone(Holoville.HOTween.TweenEvent data)
        {
            cachedObject = data.parms[0] as GameObject;

            if (autoDisable.Value) cachedObject.SetActive(false);

            Fsm.Event(eventTarget, sendEvent);
        }



    }

}
