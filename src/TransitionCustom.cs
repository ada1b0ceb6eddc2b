/*
 * Applies one visual transition (color tint, sprite swap or animation trigger) for a state pushed
 * in from outside, reproducing a Selectable's look switching without its input handling.
 * UpdateSelectionState only stores the state; EvaluateAndTransitionToSelectionState applies it,
 * substituting Disabled when interactable is false. The mode in transitionState picks the branch,
 * and its colors, sprites and trigger names supply the values.
 */
using UnityEngine;
using UnityEngine.UI;

[UnityEngine.DisallowMultipleComponent]
public class TransitionCustom : UnityEngine.MonoBehaviour
{
    [System.Serializable]
    public enum SelectionState
    {
        Normal,
        Highlighted,
        Pressed,
        Disabled
    }

    public bool IsActive()
    {
        // isActiveAndEnabled already covers both enabled and active in hierarchy; when this is
        // false, no transition runs.
        return base.enabled && base.isActiveAndEnabled && base.gameObject.activeInHierarchy;
    }

    public bool IsInteractable()
    {
        // m_SelectableInteractable is private and never reassigned, so it stays true and this
        // equals interactable.
        return this.m_Interactable && this.SelectableIsInteractable();
    }

    public bool SelectableIsInteractable()
    {
        return m_SelectableInteractable;
    }

    private Selectable m_Selectable;

    [SerializeField]
    private TransitionState m_TransitionState = new TransitionState();
    private SelectionState m_CurrentSelectionState;

    private bool isPointerInside { get; set; }

    private bool isPointerDown { get; set; }

    private bool hasSelection { get; set; }

    public TransitionState transitionState
    {
        get
        {
            return this.m_TransitionState;
        }
        set
        {
            this.m_TransitionState = value;
        }
    }

    public UnityEngine.UI.Image image
    {
        get
        {
            // Null when the target graphic is missing or is not an Image, such as a Text; sprite
            // swapping then does nothing.
            return (this.transitionState.targetGraphic as UnityEngine.UI.Image);
        }
        set
        {
            this.transitionState.targetGraphic = value;
        }
    }

    public UnityEngine.Animator animator
    {
        get
        {
            // Looked up on every access; it is null without an Animator, which stops
            // TriggerAnimation.
            return base.GetComponent<UnityEngine.Animator>();
        }
    }

    [SerializeField]
    private bool m_Interactable = true;

    public bool interactable
    {
        get
        {
            return this.m_Interactable;
        }
        set
        {
            this.m_Interactable = value;
        }
    }

    private bool m_SelectableInteractable = true;

    private void StartColorTween(UnityEngine.Color targetColor, bool instant)
    {
        if (this.transitionState.targetGraphic == null)
        {
            return;
        }
        // Fades over colors.fadeDuration, or at once when instant; the two true arguments ignore
        // time scale and include alpha.
        this.transitionState.targetGraphic.CrossFadeColor(targetColor, (!instant) ? this.transitionState.colors.fadeDuration : 0f, true, true);
    }

    private void DoSpriteSwap(UnityEngine.Sprite newSprite)
    {
        if (this.image == null)
        {
            return;
        }
        // overrideSprite is drawn in place of the Image's own sprite; null, which Normal passes,
        // brings the own sprite back.
        this.image.overrideSprite = newSprite;
    }

    private void TriggerAnimation(string triggername)
    {
        // Skips when there is no usable Animator or controller, or when the trigger name is empty,
        // as the default branch gives.
        if (this.animator == null || !this.animator.enabled || !this.animator.isActiveAndEnabled || this.animator.runtimeAnimatorController == null || string.IsNullOrEmpty(triggername))
        {
            return;
        }
        // All four triggers are cleared first, so a trigger set by an earlier quick state change
        // cannot fire after this one.
        this.animator.ResetTrigger(this.transitionState.animationTriggers.normalTrigger);
        this.animator.ResetTrigger(this.transitionState.animationTriggers.pressedTrigger);
        this.animator.ResetTrigger(this.transitionState.animationTriggers.highlightedTrigger);
        this.animator.ResetTrigger(this.transitionState.animationTriggers.disabledTrigger);
        this.animator.SetTrigger(triggername);
    }

    public void UpdateSelectionState(SelectionState _state)
    {
        // Stores the state only; nothing visible changes until
        // EvaluateAndTransitionToSelectionState runs.
        m_CurrentSelectionState = _state;
    }

    public void EvaluateAndTransitionToSelectionState()
    {
        if (!this.IsActive())
        {
            return;
        }
        // Public calls are never instant, so color tints always fade.
        this.InternalEvaluateAndTransitionToSelectionState(false);
    }

    private void InternalEvaluateAndTransitionToSelectionState(bool instant)
    {
        TransitionCustom.SelectionState selectionState = this.m_CurrentSelectionState;
        // Disabled overrides the stored state, so a pressed but non-interactable item still shows
        // disabled.
        if (this.IsActive() && !this.IsInteractable())
        {
            selectionState = TransitionCustom.SelectionState.Disabled;
        }
        this.DoStateTransition(selectionState, instant);
    }

    protected virtual void DoStateTransition(TransitionCustom.SelectionState state, bool instant)
    {
        Color targetColor;
        Sprite newSprite;
        string triggername;
        switch (state)
        {
            case TransitionCustom.SelectionState.Normal:
                targetColor = this.transitionState.colors.normalColor;
                newSprite = null;
                triggername = this.transitionState.animationTriggers.normalTrigger;
                break;
            case TransitionCustom.SelectionState.Highlighted:
                targetColor = this.transitionState.colors.highlightedColor;
                newSprite = this.transitionState.spriteState.highlightedSprite;
                triggername = this.transitionState.animationTriggers.highlightedTrigger;
                break;
            case TransitionCustom.SelectionState.Pressed:
                targetColor = this.transitionState.colors.pressedColor;
                newSprite = this.transitionState.spriteState.pressedSprite;
                triggername = this.transitionState.animationTriggers.pressedTrigger;
                break;
            case TransitionCustom.SelectionState.Disabled:
                targetColor = this.transitionState.colors.disabledColor;
                newSprite = this.transitionState.spriteState.disabledSprite;
                triggername = this.transitionState.animationTriggers.disabledTrigger;
                break;
            default:
                targetColor = Color.black;
                newSprite = null;
                triggername = string.Empty;
                break;
        }
        // Values are chosen before this check, but nothing is applied on an inactive object.
        if (!base.gameObject.activeInHierarchy) return;
        // Transition.None matches no case and changes nothing.
        switch (this.transitionState.transition)
        {
            case Selectable.Transition.ColorTint:
                // Multiplying a Color by a float scales all four channels including alpha: (0.5,
                // 0.5, 0.5, 1) with multiplier 1.5 becomes (0.75, 0.75, 0.75, 1.5).
                this.StartColorTween(targetColor * this.transitionState.colors.colorMultiplier, instant);
                break;
            case Selectable.Transition.SpriteSwap:
                this.DoSpriteSwap(newSprite);
                break;
            case Selectable.Transition.Animation:
                this.TriggerAnimation(triggername);
                break;
        }
    }
}
