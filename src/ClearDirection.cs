/*
 * Plays a clear effect: it restarts the particles, bounces the sprite in from zero scale and a
 * random tilt, then fades the sprite out. Tweens left over from an earlier call are destroyed
 * first, so calling it again restarts the sequence instead of stacking tweens. The A key triggers
 * it for testing.
 */
using UnityEngine;

public class ClearDirection : MonoBehaviour
{
    public ParticleSystem clearEffect;
    public tk2dSprite clearSprite;

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.A))
        {
            DirectionStart();
        }
    }

    public void DirectionStart()
    {
        clearEffect.Clear();
        clearEffect.Play();
        // The fade tween from an earlier call lives on this object, not on the sprite, because the
        // ValueTo below is attached here.
        Destroy(gameObject.GetComponent<iTween>());

        foreach (var tween in clearSprite.gameObject.GetComponents<iTween>())
        {
            Destroy(tween);
        }

        clearSprite.transform.localScale = new Vector3(0, 0, 0);
        clearSprite.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-150.0f, 150.0f));
        clearSprite.color = Color.white;

        iTween.ScaleTo(clearSprite.gameObject, iTween.Hash(
                   "x", 1.0f, "y", 1.0f,
                   "time", 1.0f,
                   "looptype", iTween.LoopType.none,
                   "islocal", true,
                   "easeType", iTween.EaseType.easeOutBounce
                   ));

        iTween.RotateTo(clearSprite.gameObject, iTween.Hash(
                "z", 0.0f,
                "time", 1.0f,
                "looptype", iTween.LoopType.none,
                "islocal", true,
                "easeType", iTween.EaseType.easeOutBounce
                ));

        // Waits out the 1 second scale and rotation, then UpdateHandler takes the sprite's alpha
        // from 1 to 0 over 0.5 seconds.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "delay", 1.0f,
                                                "time", 0.5f, "onupdate", "UpdateHandler"));
    }

    private void UpdateHandler(float value)
    {
        clearSprite.color = new Color(1, 1, 1, value);
    }
}
