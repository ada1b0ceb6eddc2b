using UnityEngine;

/// <summary>
/// Has no runtime behaviour; Start and Update are empty.
/// </summary>
public class TitleIntensiveLine : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
