/*
 * Drives a list of TransitionCustom visuals from one object's pointer and selection events,
 * fanning a Selectable-style transition out to several targets. Each event updates a flag, derives
 * one state (Pressed over Highlighted over Normal), stores it in every non-null item, then has
 * each item apply it. Separately, Update polls the linked Selectable and copies its interactable
 * flag into every item when it changes, so the items show Disabled while it is not interactable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[SelectionBase]
[DisallowMultipleComponent]
[ExecuteInEditMode]
public class TransitionControl : UnityEngine.MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// m_SelectableのinteractableをSetActiveのように使っています
    /// </summary>
    [SerializeField]
    private Selectable m_Selectable = null;
    /// <summary>
    /// Starts true and Start pushes that value; if the Selectable begins non-interactable, the
    /// first Update sees the mismatch and pushes false.
    /// </summary>
    private bool m_SelectableInteractable = true;

    [SerializeField]
    private List<TransitionCustom> m_Transition = new List<TransitionCustom>();


    private void Start()
    {
        UpdateInteractable();
    }

    /// <summary>
    /// ExecuteInEditMode makes this polling run in the editor too, so toggling interactable in the
    /// Inspector updates the items' look.
    /// </summary>
    void Update()
    {
        if (m_Selectable == null) return;
        if (m_Selectable.interactable != m_SelectableInteractable)
        {
            m_SelectableInteractable = m_Selectable.interactable;
            UpdateInteractable();
        }
    }

    private void UpdateInteractable()
    {
        // Without a linked Selectable, items keep their own serialized interactable flag.
        if (m_Selectable == null)
        {
            return;
        }

        foreach (var item in m_Transition)
        {
            if (item == null) continue;
            item.interactable = m_SelectableInteractable;
            item.EvaluateAndTransitionToSelectionState();
        }
    }

    protected bool IsPressed()
    {
        // Pressed needs the pointer both held down and inside, so dragging off while holding drops
        // the pressed look.
        return isPointerInside && isPointerDown;
    }

    protected bool IsHighlighted(BaseEventData eventData)
    {
        if (IsPressed())
        {
            return false;
        }

        bool isHighlighted = hasSelection;
        if (eventData is PointerEventData)
        {
            PointerEventData pointerEventData = (PointerEventData)eventData;
            // Highlighted when the pointer was pressed on this object and dragged outside, hovers
            // inside with this object as the press target, or hovers inside with nothing pressed;
            // entering while another object is held gives no highlight.
            isHighlighted |= (isPointerDown && !isPointerInside && pointerEventData.pointerPress == base.gameObject) || (!isPointerDown && isPointerInside && pointerEventData.pointerPress == base.gameObject) || (!isPointerDown && isPointerInside && pointerEventData.pointerPress == null);
        }
        else
        {
            // Non-pointer events such as select and deselect use hover alone.
            isHighlighted |= isPointerInside;
        }

        return isHighlighted;
    }

    private TransitionCustom.SelectionState UpdateSelectionState(BaseEventData eventData)
    {
        // Disabled is never chosen here; each TransitionCustom substitutes it itself when not
        // interactable.
        TransitionCustom.SelectionState selectionState = TransitionCustom.SelectionState.Normal;

        if (IsPressed())
        {
            selectionState = TransitionCustom.SelectionState.Pressed;
        }
        else if (IsHighlighted(eventData))
        {
            selectionState = TransitionCustom.SelectionState.Highlighted;
        }

        foreach (var item in m_Transition)
        {
            if (item == null) continue;
            item.UpdateSelectionState(selectionState);
        }

        return selectionState;
    }

    private void EvaluateAndTransitionToSelectionState()
    {
        foreach (var item in m_Transition)
        {
            if (item == null) continue;
            item.EvaluateAndTransitionToSelectionState();
        }
    }


    private bool isPointerInside { get; set; }

    private bool isPointerDown { get; set; }

    private bool hasSelection { get; set; }

    #region その他のメソッド

    //タッチやクリックが始まったとき
    public void OnPointerDown(PointerEventData eventData)
    {
        // Only the left button counts; right or middle clicks leave the state unchanged.
        if (eventData.button != PointerEventData.InputButton.Left)  return;
        // Each handler sets its flag first, then derives the state, then applies it; the state is
        // computed from the flags, so any other order would show the previous state.
        isPointerDown = true;
        UpdateSelectionState(eventData);
        EvaluateAndTransitionToSelectionState();
    }

    //タッチやクリックが終わったとき
    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        isPointerDown = false;
        UpdateSelectionState(eventData);
        EvaluateAndTransitionToSelectionState();
    }

    public void OnSelect(BaseEventData eventData)
    {
        hasSelection = true;
        UpdateSelectionState(eventData);
        EvaluateAndTransitionToSelectionState();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        hasSelection = false;
        UpdateSelectionState(eventData);
        EvaluateAndTransitionToSelectionState();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isPointerInside = true;
        UpdateSelectionState(eventData);
        EvaluateAndTransitionToSelectionState();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerInside = false;
        UpdateSelectionState(eventData);
        EvaluateAndTransitionToSelectionState();
    }
    #endregion
}
