/*
 * Serializable bundle of one transition's settings (mode, tint colors, swap sprites, animation
 * trigger names and target graphic), edited in the Inspector and read by TransitionCustom. The
 * defaults are ColorTint mode, the default color block and a new AnimationTriggers.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TransitionState
{
    #region フィールド
    [SerializeField]
    private SpriteState m_SpriteState;
    [SerializeField]
    private Graphic m_TargetGraphic;
    [SerializeField]
    private Selectable.Transition m_Transition = Selectable.Transition.ColorTint;
    [SerializeField]
    private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
    [SerializeField]
    private AnimationTriggers m_AnimationTriggers = new AnimationTriggers();
    #endregion

    #region プロパティ
    public Selectable.Transition transition { get { return m_Transition; } set { m_Transition = value; } }
    /// <summary>
    /// ColorBlock and SpriteState are structs, so the getters return copies; to change one field,
    /// modify a copy and assign it back.
    /// </summary>
    public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
    public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }
    public AnimationTriggers animationTriggers { get { return m_AnimationTriggers; } set { m_AnimationTriggers = value; } }
    public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
    #endregion
}
