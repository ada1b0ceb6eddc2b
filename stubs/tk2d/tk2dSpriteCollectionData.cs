// Stand-in for 2D Toolkit (tk2d) sprite collections: the named sprite definitions of an atlas.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
	public Vector3[] boundsData;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions;

	// -1 for a name the collection lacks (the game tests for it).
	public int GetSpriteIdByName(string name)
	{
		if (spriteDefinitions == null) return -1;
		for (int i = 0; i < spriteDefinitions.Length; i++)
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) return i;
		return -1;
	}
}
