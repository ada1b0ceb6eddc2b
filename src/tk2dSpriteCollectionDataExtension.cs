/// <summary>
/// tk2dSpriteCollectionData の拡張
/// </summary>
public static class tk2dSpriteCollectionDataExtension {
	/// <summary>
	/// i 番目のスプライト名
	/// </summary>
	public static string GetTextrueName(this tk2dSpriteCollectionData _data, int _idx) {
		return _data.spriteDefinitions[_idx].name;
	}
}
