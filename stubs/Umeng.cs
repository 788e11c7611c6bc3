// Stand-ins for the Umeng SDK: UMSocial and Platform (share and sign-in), UMPush (push), Umeng.Analytics (analytics).
// Plain stand-ins: no service is reached; each call prints what reached it and answers as the service would.
using System;
using System.Collections.Generic;

public enum Platform { WEIXIN }

public static class UMSocial
{
	/// <summary>Set by a test alone: the next share or sign-in is refused.</summary>
	public static bool failNext;

	public static void DirectShare(Platform platform, string text, string imageUrl, string title, string url, Action<Platform, int, string> callback)
	{
		Console.WriteLine($"UMSocial.DirectShare {platform}: text={text} image={imageUrl} title={title} url={url}");
		if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(url)) callback(platform, 400, "nothing to share");
		else if (Refused()) callback(platform, 500, "share refused");
		else callback(platform, 200, null);
	}

	public static void Authorize(Platform platform, Action<Platform, int, Dictionary<string, string>> callback)
	{
		Console.WriteLine($"UMSocial.Authorize {platform}");
		if (Refused()) callback(platform, 401, new() { ["error"] = "sign-in refused" });
		else callback(platform, 200, new() { ["uid"] = Environment.UserName, ["name"] = Environment.UserName });
	}

	static bool Refused()
	{
		bool refused = failNext;
		failNext = false;
		return refused;
	}
}

public static class UMPush
{
	public static void AddAlias(string alias, string type, Action<int> callback) => Answer("AddAlias", alias, type, callback);
	public static void SetAlias(string alias, string type, Action<int> callback) => Answer("SetAlias", alias, type, callback);
	public static void DelAlias(string alias, string type, Action<int> callback) => Answer("DelAlias", alias, type, callback);
	public static void AddTag(string tag, Action<int, int> callback) => Answer("AddTag", tag, null, code => callback(code, 0));

	static void Answer(string call, string value, string type, Action<int> callback)
	{
		Console.WriteLine($"UMPush.{call} {value} {type}");
		callback(200);
	}
}

namespace Umeng
{
	public static class Analytics
	{
		public static void onPause() => Console.WriteLine("Umeng.Analytics onPause");
		public static void onResume() => Console.WriteLine("Umeng.Analytics onResume");
		public static void onKillProcess() => Console.WriteLine("Umeng.Analytics onKillProcess");
	}
}
