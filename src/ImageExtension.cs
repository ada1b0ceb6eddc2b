/*
 * Extension methods that get and set a UI Image's sprite through method calls instead of the
 * property.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ImageExtension
{
    /// <summary>
    /// Image UI SpriteRendererみたいな
    /// </summary>
    public static void SetSprite(this Image self,Sprite sprite)
    {
        self.sprite = sprite;
    }

    public static Sprite GetSprite(this Image self)
    {
        return self.sprite;
    }
}
