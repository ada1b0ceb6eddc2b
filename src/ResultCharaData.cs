/*
 * Chooses a character picture for a results screen. SetSprite maps a clear or game-over type, for
 * one character or the duo, to its serialized collection array and picks a variant number (random
 * unless given). It then builds the sprite name from the first texture's name with its digits
 * removed, plus that number. Finally, it points the given controller at the collection that holds
 * that name.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class ResultCharaData : MonoBehaviour {
	/// <summary>
	/// Each value selects one serialized collection array and one Define count in SetSprite.
	/// </summary>
	public enum CHAR_TYPE {
		CLEAR_SAITO,
		CLEAR_TAKASHI,
		CLEAR_COMBI,
		GAMEOVER_SAITO,
		GAMEOVER_TAKASHI,
		GAMEOVER_COMBI,
	};

	[SerializeField]
	[Header("クリア人物画像(１人ver斎藤さん)")]
	tk2dSpriteCollectionData[] clear_char_scd_s_s;

	[SerializeField]
	[Header("クリア人物画像(１人verたかしくん)")]
	tk2dSpriteCollectionData[] clear_char_scd_s_t;

	[SerializeField]
	[Header("クリア人物画像(２人verコンビ)")]
	tk2dSpriteCollectionData[] clear_char_scd_m;

	[SerializeField]
	[Header("ゲームオーバー人物画像(１人ver斎藤さん)")]
	tk2dSpriteCollectionData[] gameover_char_scd_s_s;

	[SerializeField]
	[Header("ゲームオーバー人物画像(１人verたかしくん)")]
	tk2dSpriteCollectionData[] gameover_char_scd_s_t;

	[SerializeField]
	[Header("ゲームオーバー人物画像(２人verコンビ)")]
	tk2dSpriteCollectionData[] gameover_char_scd_m;

	string sp_base_name;

	/// <summary>
	/// A _no of -1 means random. Every case repeats the same steps, so each array needs at least
	/// one entry, and its first texture name sets the base name.
	/// </summary>
	public void SetSprite(tk2dSpriteController _sprite, CHAR_TYPE _type, int _no = -1) {
		switch (_type) {
		case CHAR_TYPE.CLEAR_SAITO:
			if (_no == -1) {
				// The int overload of Random.Range excludes the maximum, so a count of N gives a
				// variant from 0 to N-1.
				_no = Random.Range(0, Define.CHAR_NUM_CLEAR_S_S);
			}

			// The class [0-99] matches any single digit, so all digits are stripped. For example,
			// "chara12" becomes "chara", and variant 3 then makes "chara3".
			sp_base_name = Regex.Replace(clear_char_scd_s_s[0].GetTextrueName(0), @"[0-99]", string.Empty);
			sp_base_name = sp_base_name + _no;
			// The loop has no break, so if several collections hold the name, the last one wins.
			// If none holds it, the controller is left unchanged.
			for (int i = 0; i < clear_char_scd_s_s.Length; i++) {
				if (clear_char_scd_s_s[i].GetSpriteIdByName(sp_base_name) != -1) {
					_sprite.SetCollectionData (clear_char_scd_s_s[i]);
					_sprite.TextureName = sp_base_name;
				}
			}

			break;
		case CHAR_TYPE.CLEAR_TAKASHI:
			if (_no == -1) {
				_no = Random.Range(0, Define.CHAR_NUM_CLEAR_S_T);
			}

			sp_base_name = Regex.Replace(clear_char_scd_s_t[0].GetTextrueName(0), @"[0-99]", string.Empty);
			sp_base_name = sp_base_name + _no;
			for (int i = 0; i < clear_char_scd_s_t.Length; i++) {
				if (clear_char_scd_s_t[i].GetSpriteIdByName(sp_base_name) != -1) {
					_sprite.SetCollectionData (clear_char_scd_s_t[i]);
					_sprite.TextureName = sp_base_name;
				}
			}

			break;
		case CHAR_TYPE.CLEAR_COMBI:
			if (_no == -1) {
				_no = Random.Range(0, Define.CHAR_NUM_CLEAR_M);
			}

			sp_base_name = Regex.Replace(clear_char_scd_m[0].GetTextrueName(0), @"[0-99]", string.Empty);
			sp_base_name = sp_base_name + _no;
			for (int i = 0; i < clear_char_scd_m.Length; i++) {
				if (clear_char_scd_m[i].GetSpriteIdByName(sp_base_name) != -1) {
					_sprite.SetCollectionData (clear_char_scd_m[i]);
					_sprite.TextureName = sp_base_name;
				}
			}

			break;
		case CHAR_TYPE.GAMEOVER_SAITO:
			if (_no == -1) {
				_no = Random.Range(0, Define.CHAR_NUM_GAMEOVER_S_S);
			}

			sp_base_name = Regex.Replace(gameover_char_scd_s_s[0].GetTextrueName(0), @"[0-99]", string.Empty);
			sp_base_name = sp_base_name + _no;
			for (int i = 0; i < gameover_char_scd_s_s.Length; i++) {
				if (gameover_char_scd_s_s[i].GetSpriteIdByName(sp_base_name) != -1) {
					_sprite.SetCollectionData (gameover_char_scd_s_s[i]);
					_sprite.TextureName = sp_base_name;
				}
			}

			break;
		case CHAR_TYPE.GAMEOVER_TAKASHI:
			if (_no == -1) {
				_no = Random.Range(0, Define.CHAR_NUM_GAMEOVER_S_T);
			}

			sp_base_name = Regex.Replace(gameover_char_scd_s_t[0].GetTextrueName(0), @"[0-99]", string.Empty);
			sp_base_name = sp_base_name + _no;
			for (int i = 0; i < gameover_char_scd_s_t.Length; i++) {
				if (gameover_char_scd_s_t[i].GetSpriteIdByName(sp_base_name) != -1) {
					_sprite.SetCollectionData (gameover_char_scd_s_t[i]);
					_sprite.TextureName = sp_base_name;
				}
			}

			break;
		case CHAR_TYPE.GAMEOVER_COMBI:
			if (_no == -1) {
				_no = Random.Range(0, Define.CHAR_NUM_GAMEOVER_M);
			}

			sp_base_name = Regex.Replace(gameover_char_scd_m[0].GetTextrueName(0), @"[0-99]", string.Empty);
			sp_base_name = sp_base_name + _no;
			for (int i = 0; i < gameover_char_scd_m.Length; i++) {
				if (gameover_char_scd_m[i].GetSpriteIdByName(sp_base_name) != -1) {
					_sprite.SetCollectionData (gameover_char_scd_m[i]);
					_sprite.TextureName = sp_base_name;
				}
			}

			break;
		// A value outside the enum changes nothing.
		default:
			break;
		}
	}
}
