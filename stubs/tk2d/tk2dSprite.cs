// Stand-in for 2D Toolkit (tk2d) sprites: keeps the sprite shown, its colour and scale so the host can print them.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	tk2dSpriteDefinition own;

	public tk2dSpriteCollectionData Collection { get; set; }
	public int spriteId { get; set; }
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;

	// The sprite shown: the collection's definition, or one of its own named by SetSprite when there is no collection data.
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			tk2dSpriteDefinition[] defs = Collection != null ? Collection.spriteDefinitions : null;
			return defs != null && spriteId >= 0 && spriteId < defs.Length ? defs[spriteId] : own;
		}
	}

	// Fails (false, sprite kept) for a name the collection lacks, as tk2d does.
	public bool SetSprite(string spriteName)
	{
		int id = Collection != null ? Collection.GetSpriteIdByName(spriteName) : -1;
		if (id < 0 && Collection != null && Collection.spriteDefinitions != null && Collection.spriteDefinitions.Length > 0)
		{
			Debug.LogWarning("SetSprite - Sprite not found in collection: " + spriteName);
			return false;
		}
		spriteId = id;
		own = id < 0 ? new tk2dSpriteDefinition { name = spriteName } : null;
		return true;
	}

	// Local bounds of the sprite: its definition's bounds (centre, size) times the sprite scale.
	public Bounds GetBounds()
	{
		tk2dSpriteDefinition d = CurrentSprite;
		Vector3 c = Vector3.zero, s = Vector3.zero;
		if (d != null && d.boundsData != null && d.boundsData.Length > 1) { c = d.boundsData[0]; s = d.boundsData[1]; }
		Vector3 k = scale;
		return new Bounds(new Vector3(c.x * k.x, c.y * k.y, c.z * k.z), new Vector3(s.x * Mathf.Abs(k.x), s.y * Mathf.Abs(k.y), s.z * Mathf.Abs(k.z)));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
