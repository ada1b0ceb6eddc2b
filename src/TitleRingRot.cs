/*
 * Spins every child that this object has at Start, adding rotSpeed to each child's local Euler
 * angles every frame.
 */
using UnityEngine;


public class TitleRingRot : MonoBehaviour
{

    /// <summary>
    /// Fixed at 10 slots, so an object with more than 10 children at Start overflows it.
    /// </summary>
    private GameObject[] starParticle = new GameObject[10];
    public Vector3 rotSpeed = new Vector3(0f, 0f, 0f);

    private int count;

    // Use this for initialization
    void Start()
    {
        count = 0;
        foreach (Transform childTransform in transform)
        {
            starParticle[count] = childTransform.gameObject;
            count++;

        }
    }

    

    // Update is called once per frame
    void Update()
    {
        for (int n = 0; n < count; n++)
        {
            starParticle[n].transform.localEulerAngles += rotSpeed;
        }
    }
}
