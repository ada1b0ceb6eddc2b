/*
 * Grows the shape radius of the child particle systems whose names contain "star" until one
 * reaches 30, then destroys the whole ring.
 */
using UnityEngine;

public class TitleStarRing : MonoBehaviourExtension
{
    public void SetRingRelease()
    {
        foreach (Transform childTransform in transform)
        {
            if (childTransform.gameObject.name.Contains("star"))
            {
                var particle = childTransform.GetComponent<ParticleSystem>();
                var shape = particle.shape;

                // Growth uses the current frame's deltaTime rather than the 0.01 s wait, so at 60
                // fps each call adds about 0.13.
                shape.radius += 8f * Time.deltaTime;

                if (shape.radius >= 30f)
                {
                    Destroy(this.gameObject);
                    return;
                }
            }   
        }

        // Calls itself again after the wait, so one outside call keeps the ring growing until it
        // is destroyed.
        WaitAfterExec(0.01f, () =>
        {
            SetRingRelease();
        });
    }
}
