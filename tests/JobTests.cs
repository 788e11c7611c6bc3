/*
 * Checks the scripts through the host's scene and input lines: each test builds the scene afresh,
 * sends lines through Host.Line and asserts on components or on the console text. The constructor
 * sends Console output to a StringWriter, so log checks see what the stubs and scripts printed
 * since this test's build. Parallel runs are turned off because Console and the engine's scene are
 * static and shared by all tests.
 */
using System;
using System.ComponentModel;
using System.IO;
using Cinemachine;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the scene that the start builds, and drives it with the start's own input lines.
public class JobTests
{
	readonly StringWriter log = new();
	public JobTests() { Console.SetOut(log); Host.Build(); }

	static void Run(params string[] lines) { foreach (var line in lines) Host.Line(line); }
	static float Lens => Host.Get<CinemachineVirtualCamera>("CM vcam").m_Lens.OrthographicSize;
	static Vector3 Follow => GameObject.Find("GameObject").transform.position;
	static bool Highlighted => Host.Get<Highlighter>("field").enabled;

	void AssertSizes(float size)
	{
		Assert.Equal(size, Lens);
		Assert.Equal(size, Camera.main.orthographicSize);
	}

	[Fact]
	public void ScrollZoomsBothCamerasAndRecentres()
	{
		Run("scroll -1");
		AssertSizes(5.5f);
		// At size 5.5 the half view width is 5.5 × 1136 / 640 = 9.7625, so the expected centre is
		// (10.2375, 9.5): the collider's half extents, 20 and 15, less the half view.
		Assert.Equal(new Vector3(20 - 5.5f * 1136 / 640, 15 - 5.5f, 0), Follow);
		Run("scroll 1");
		AssertSizes(5);
	}

	[Fact]
	public void ScrollStopsAt10And2()
	{
		// Each scroll step moves the size by 0.5 (5 to 5.5 above): twelve steps out would reach 11
		// and twenty steps in would reach 0, so both limits show.
		for (int i = 0; i < 12; i++) Run("scroll -1");
		AssertSizes(10);
		for (int i = 0; i < 20; i++) Run("scroll 1");
		AssertSizes(2);
	}

	[Fact]
	public void PinchDividesTheStartSizeByTheScaleWithinBounds()
	{
		// pinch 100 200 gives scale 2 and 5 / 2 = 2.5; the next starts from 2.5, and 2.5 / 1.25 =
		// 2; then 2 / 0.1 = 20 is held at 10.
		Run("pinch 100 200");
		AssertSizes(2.5f);
		Run("pinch 100 125");
		AssertSizes(2);
		Run("pinch 500 50");
		AssertSizes(10);
		Assert.Equal(15 - 10, Follow.y);
		Run("click 400 490", "pinch 100 200");
	}

	[Fact]
	public void ViewWiderThanTheColliderLeavesTheCentreAtXmin()
	{
		Host.Get<SpriteRenderer>("CameraCollider").size = new(10, 30);
		Run("scroll -1");
		// Collider width 10 gives half width 5, below the view's 9.7625, so the expected x is −5 +
		// 9.7625 = 4.7625.
		Assert.Equal(-5 + 5.5f * 1136 / 640, Follow.x);
	}

	[Fact]
	public void Damping100SwitchesToFollowTargetAndBack()
	{
		var transposer = Host.Get<CinemachineFramingTransposer>("CM vcam");
		Run("damping 100");
		Assert.False(Host.Get<CinemachineBrain>("Main Camera").enabled);
		Assert.True(Host.Get<FollowTarget>("Main Camera").enabled);
		Assert.Equal(0, transposer.m_XDamping);
		Run("damping 3");
		Assert.True(Host.Get<CinemachineBrain>("Main Camera").enabled);
		Assert.False(Host.Get<FollowTarget>("Main Camera").enabled);
		Assert.Equal((3f, 3f), (transposer.m_XDamping, transposer.m_YDamping));
	}

	[Fact]
	public void FollowTargetMovesTheCameraToTheTargetPlusOffsetKeepingItsZ()
	{
		Host.Get<FollowTarget>("Main Camera").offset = new(1, 2, 0);
		Run("damping 100");
		// Target (15, 10, 0) plus offset (1, 2, 0) gives (16, 12), with z −10 kept from the
		// camera.
		Assert.Equal(new Vector3(16, 12, -10), Camera.main.transform.position);
	}

	[Fact]
	public void EntryButtonsLoadTheirLevels()
	{
		// Each case rebuilds, since the click's level load removes the scene; GUI.Button flips y,
		// so these clicks are 150, 350 and 550 pixels from the top.
		foreach (var (y, level) in new[] { (490, "AnalyticsEntry"), (290, "PushDemo"), (90, "SocialDemo") })
		{
			Host.Build();
			Run($"click 400 {y}");
			Assert.Equal(level, Application.loadedLevelName);
		}
	}

	[Fact]
	public void AnimationChangeRestartsTheHighlighterAfterATenthOfASecond()
	{
		// Frames are 1/64 s and the anim line runs one: after wait 0.05 (4 frames) 0.078 s have
		// passed, after wait 0.06 (4 more) 0.141 s, either side of 0.1.
		Run("wait 0.2", "anim walk");
		Assert.False(Highlighted);
		Run("wait 0.05");
		Assert.False(Highlighted);
		Run("wait 0.06");
		Assert.True(Highlighted);
	}

	[Fact]
	public void HighlighterThatWasOffStaysOff()
	{
		Run("wait 0.2");
		Host.Get<Highlighter>("field").enabled = false;
		Run("anim walk", "wait 0.2");
		Assert.False(Highlighted);
	}

	class LogView : MonoBehaviour { void OnGUI() => logdata.Init("boom", "at Update").Show(); }

	[Fact]
	public void LogEntryShowsOutputAndStackInBlackAt30()
	{
		new GameObject("log").AddComponent<LogView>();
		Engine.Frame();
		var label = "[label 30px RGBA(0.000, 0.000, 0.000, 1.000)] ";
		Assert.Contains($"{label}boom\n{label}at Update", log.ToString());
	}

	[Fact]
	public void ShareGoesToWeChatAndAnswersShareSuccess()
	{
		Run("send ShareBackend StartShare {\"Title\":\"T\",\"Text\":\"hi\",\"ImageUrl\":\"i.png\",\"Url\":\"u\"}");
		Assert.Contains("DirectShare WEIXIN: text=hi image=i.png title=T url=u", log.ToString());
		Assert.Contains("shareSuccess", log.ToString());
	}

	[Fact]
	public void FailedShareLogsTheErrorAndAnswersShareFail()
	{
		Run("send ShareBackend StartShare {\"Title\":\"T\"}");
		Assert.Contains("fail---------nothing to share", log.ToString());
		Assert.Contains("shareFail", log.ToString());
	}

	[Fact]
	public void LoginAnswersLoginSuccessWithTheMessageAsJson()
	{
		Run("send ShareBackend StartLogin");
		Assert.Contains($"loginSuccess {{\"uid\":\"{Environment.UserName}\",", log.ToString());
	}

	[Fact]
	public void RefusedLoginAnswersLoginFail()
	{
		// The stub clears the flag on its next share or sign-in, so only this login is refused.
		UMSocial.failNext = true;
		Run("send ShareBackend StartLogin");
		Assert.Contains("loginFail", log.ToString());
		Assert.DoesNotContain("loginSuccess", log.ToString());
	}

	[Fact]
	public void PushAliasUsesTypeXaxbInAddSetAndDelete()
	{
		Run("send ShareBackend AddPushAlias 7", "send ShareBackend SetPushAlias 7", "send ShareBackend DelPushTag 7", "send ShareBackend AddPushTag vip");
		foreach (var call in new[] { "AddAlias 7 xaxb", "SetAlias 7 xaxb", "DelAlias 7 xaxb", "AddTag vip" })
			Assert.Contains("UMPush." + call, log.ToString());
	}

	public class Initialized : ISupportInitialize
	{
		public string Name { get; set; }
		public bool Ended;
		public void BeginInit() { }
		public void EndInit() => Ended = true;
	}

	[Fact]
	public void FromJsonFillsPropertiesAndCallsEndInit()
	{
		var backend = Host.Get<ShareBackend>("ShareBackend");
		Assert.Equal("u", backend.FromJson<ShareInfo>("{\"Url\":\"u\"}").Url);
		var obj = backend.FromJson<Initialized>("{\"Name\":\"n\"}");
		Assert.Equal(("n", true), (obj.Name, obj.Ended));
	}

	[Fact]
	public void ClickRemovesTheDiamondTileUnderTheMouse()
	{
		// Pixel (640, 360) is world (1.125, 0.625): tx = 2.375 and ty = 0.125 give tile (2, 0).
		Run("click 640 360");
		var tiles = Host.Get<Tilemap>("Grid");
		Assert.False(tiles.HasTile(new(2, 0, 0)));
		// Build set 16 tiles; one removed leaves 15.
		Assert.Equal(15, tiles.GetUsedTilesCount());
	}

	[Fact]
	public void LifeCycleObjectSurvivesALevelLoadAndReachesAnalytics()
	{
		// The click loads AnalyticsEntry, which removes Grid; pause and quit are broadcast to what
		// is left, with no frames between.
		Run("click 400 490", "pause 1", "pause 0", "quit");
		Assert.Null(GameObject.Find("Grid"));
		Assert.NotNull(GameObject.Find("UmengManager"));
		Assert.Contains("onPause\nUmeng.Analytics onResume\nUmeng.Analytics onKillProcess", log.ToString());
	}
}
