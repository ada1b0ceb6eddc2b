/*
 * Slides the title menu buttons in from the sides. Start stores each button's local position,
 * moves the button 600 units off to the left or right, and tweens it back over 0.5 s after its own
 * delay.
 */
using UnityEngine;
using PostExtension;


public class TitleButton : MonoBehaviour
{

    [SerializeField]
    private GameObject[] leftButton;
    [SerializeField]
    private float[] leftDelayTime;
    [SerializeField]
    private GameObject[] rightButton;
    [SerializeField]
    private float[] rightDelayTime;

    /// <summary>
    /// Filled in Start; these are the positions the tweens return to.
    /// </summary>
    private Vector3[] leftButtonDefPos;
    private Vector3[] rightButtonDefPos;

    // Use this for initialization
    void Start()
    {
        leftButtonDefPos = new Vector3[leftButton.Length];
        rightButtonDefPos = new Vector3[rightButton.Length];

        for (int n = 0; n < leftButton.Length; n++)
        {
            leftButtonDefPos[n] = leftButton[n].transform.localPosition;
            leftButton[n].transform.SetLocalPositionX(leftButtonDefPos[n].x - 600f);

            // leftDelayTime and rightDelayTime are read with the same index as the buttons, so
            // each must be at least as long as its button array.
            iTween.MoveTo(leftButton[n], iTween.Hash("x", leftButtonDefPos[n].x, "time", 0.5f, "delay", leftDelayTime[n], "isLocal", true, "easetype", iTween.EaseType.easeOutCubic));
        }

        for (int n = 0; n < rightButton.Length; n++)
        {
            rightButtonDefPos[n] = rightButton[n].transform.localPosition;
            rightButton[n].transform.SetLocalPositionX(rightButtonDefPos[n].x + 600f);

            iTween.MoveTo(rightButton[n], iTween.Hash("x", rightButtonDefPos[n].x, "time", 0.5f, "delay", rightDelayTime[n], "isLocal", true, "easetype", iTween.EaseType.easeOutCubic));
        }
    }
}
