// Stand-in for the i-mobile ad SDK's Unity plug-in: records each call (EngineHost.Record) and delivers no ad.
using System;
using UnityEngine;
using UnityEngine.Events;

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdType { Banner }
	public enum AdAlignPosition { Center }
	public enum AdValignPosition { Top, Bottom }

	static int gen = -1, lastViewId;

	static void Record(string method, params object[] args)
	{
		EngineHost.Record("Ad: IMobileSdkAdsUnityPlugin." + method + "(" + string.Join(", ", args) + ")");
	}

	public static void register(string publisherId, string mediaId, string spotId) { Record("register", publisherId, mediaId, spotId); }
	public static void registerInline(string publisherId, string mediaId, string spotId) { Record("registerInline", publisherId, mediaId, spotId); }
	public static void registerFullScreen(string publisherId, string mediaId, string spotId) { Record("registerFullScreen", publisherId, mediaId, spotId); }
	public static void start(string spotId) { Record("start", spotId); }
	public static void show(string spotId) { Record("show", spotId); }

	public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, bool sizeAdjust)
	{
		Record("show", spotId, type, align, valign, sizeAdjust);
		if (gen != EngineHost.Generation) { gen = EngineHost.Generation; lastViewId = 0; }
		return ++lastViewId;
	}

	public static void setVisibility(int adViewId, bool visible) { Record("setVisibility", adViewId, visible); }

	public static void getNativeAdData(string spotId, Action<IMobileNativeAdObject[]> onReceived, bool requestImage)
	{
		// onReceived is never called here, unlike the SDK, which hands the fetched ads to it.
		Record("getNativeAdData", spotId, requestImage);
	}

	public static void addObserver(string gameObjectName) { Record("addObserver", gameObjectName); }
}

// One native ad as the SDK hands it over; the stand-in never delivers any.
public class IMobileNativeAdObject
{
	public string AdTitle { get; }
	public string AdDescription { get; }
	public Texture2D AdImage { get; }

	public UnityAction getClickListener() { return () => { }; }
}

namespace IMobile.Impl
{
	internal static class ImplPlaceholder { }
}

namespace iMobile
{
	internal static class Placeholder { }
}
