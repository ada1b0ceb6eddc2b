/*
 * Saves a list and a dictionary, holding non-ASCII keys and an empty string, through
 * PlayerPrefsUtility. The program is restarted on the same data folder and both are read back. A
 * key never saved loads as an empty list. A value stored with other element types fails to load
 * with SerializationException.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

public class PrefsTests
{
	[Fact]
	public void ListAndDictionaryComeBackAfterRestart()
	{
		var play = new Play();
		var list = new List<string> { "Test", "ステージ", "" };
		var dict = new Dictionary<string, int> { { "a", 1 }, { "ポーズ", 40 } };
		PlayerPrefsUtility.SaveList("prefsList", list);
		PlayerPrefsUtility.SaveDict("prefsDict", dict);
		play.Restart();
		Assert.Equal(list, PlayerPrefsUtility.LoadList<string>("prefsList"));
		Assert.Equal(dict, PlayerPrefsUtility.LoadDict<string, int>("prefsDict"));
		Assert.Empty(PlayerPrefsUtility.LoadList<string>("neverSaved"));

		// A stored value that holds other types than the ones asked for is not read.
		PlayerPrefsUtility.SaveList("prefsList", new List<System.DateTime> { System.DateTime.Now });
		Assert.Throws<SerializationException>(() => PlayerPrefsUtility.LoadList<string>("prefsList"));
	}
}
