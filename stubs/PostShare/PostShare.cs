// Stand-in for the PostShare plug-in (share to LINE / Twitter with a screenshot): records the share request.
using UnityEngine;

public static class PostShare
{
	public static void ToLINE() { EngineHost.Record("Share: LINE"); }
	public static void ToTwitter() { EngineHost.Record("Share: Twitter"); }
}

namespace PostExtension
{
	internal static class Placeholder { }
}
