/*
 * Plays the scenes end to end through Scenes.Command, advancing frames with wait and asserting on
 * objects, fields and printed lines. A loopback HTTP server, started once, serves the promo text
 * files and a truncated PNG. Start points SPLASH_URL and EXIT_URL at those files before each
 * scene. Each test instance redirects the console to its own writer. Tests run one at a time
 * because the engine, input, PlayerPrefs and console are static. Several run tests loop on frames
 * until the random segment order reaches the case they check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	static readonly string Server = Serve();
	readonly StringWriter mOut = new StringWriter();

	public GameTests()
	{
		// xUnit makes a new instance per test, so Printed holds only this test's output.
		Console.SetOut(mOut);
		// Acceleration is static, so a tilt left by an earlier test is reset; tilt runs no frame.
		Run("tilt 0");
	}

	static string Serve()
	{
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		var url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		var png = new byte[24];
		// Only 24 bytes are served. The stub reads width and height as big-endian ints at offsets
		// 16 and 20, giving the 64 by 32 sprite the promo test expects.
		Encoding.ASCII.GetBytes("\x89PNG\r\n\x1a\n\0\0\0\rIHDR\0\0\0\x40\0\0\0\x20").CopyTo(png, 0);
		// A promo file holds an image URL and a link joined by &. broken.txt names an image the
		// server lacks, and missing.txt is itself absent, so both get 404.
		var files = new Dictionary<string, byte[]>
		{
			["/s.txt"] = Encoding.UTF8.GetBytes(url + "p.png&https://promo.test/splash"),
			["/e.txt"] = Encoding.UTF8.GetBytes(url + "p.png&https://promo.test/exit"),
			["/p.png"] = png,
			["/broken.txt"] = Encoding.UTF8.GetBytes(url + "missing.png&https://promo.test/broken"),
		};
		var http = new HttpListener();
		http.Prefixes.Add(url);
		http.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				var context = await http.GetContextAsync();
				if (files.TryGetValue(context.Request.Url.AbsolutePath, out var body))
					context.Response.OutputStream.Write(body);
				else
					context.Response.StatusCode = 404;
				context.Response.Close();
			}
		});
		return url;
	}

	static void Start(string scene, string splash = "s.txt", string exit = "e.txt")
	{
		Environment.SetEnvironmentVariable("SPLASH_URL", Server + splash);
		Environment.SetEnvironmentVariable("EXIT_URL", Server + exit);
		Scenes.Start(scene);
	}

	static void Run(params string[] commands)
	{
		foreach (var command in commands)
			Scenes.Command(command);
	}

	static void RunUntil(Func<bool> done)
	{
		while (!done())
			Run("wait 1");
	}

	static GameObject Find(string name) => Engine.objects.Last(o => o.name == name);
	static string Text(string name) => Find(name).GetComponent<Text>().text;
	string[] Printed() => mOut.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
	static T Field<T>(object script, string name) => (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
	/// <summary>
	/// Positions along z of active objects with any of the tags, sorted; the inactive templates are
	/// left out.
	/// </summary>
	static float[] Zs(params string[] tags) => Engine.objects.Where(o => o.activeSelf && tags.Contains(o.tag)).Select(o => o.transform.position.z).OrderBy(z => z).ToArray();
	/// <summary>
	/// Expected z of the given offsets on the segment ahead, sorted to compare with Zs.
	/// </summary>
	static float[] On(Platform platform, IEnumerable<int> positions) => positions.Select(p => platform.Next_Platform.transform.position.z + p).OrderBy(z => z).ToArray();

	/// <summary>
	/// The first sprite any ReadText or ReadTextExit returns from LoadImage, or null when none
	/// does.
	/// </summary>
	static Sprite PromoImage() => Engine.objects.Select(o => o.GetComponent<ReadText>()?.LoadImage() ?? o.GetComponent<ReadTextExit>()?.LoadImage()).FirstOrDefault(s => s != null);

	[Fact]
	public void TheLoadingBarFillsThenThePromoShowsAndCloseLoadsTheMenu()
	{
		Start("Splash");
		// 90 frames of 1/60 s are 1.5 s, half of the loadingTime of 3 set in Build.
		Run("wait 90");
		Assert.Equal("Loading..50%", Text("Percent"));
		Assert.False(Find("Ad").activeSelf || Find("Close").activeSelf);
		Run("wait 95");
		Assert.Equal("Loading..100%", Text("Percent"));
		Assert.True(Find("Ad").activeSelf && Find("Close").activeSelf);
		Assert.Same(PromoImage(), Find("Ad").GetComponent<Image>().sprite);
		Run("click onClosedClick");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Splash", "OnSplashClick", "https://promo.test/splash")]
	[InlineData("exit_ad", "OnExitClick", "https://promo.test/exit")]
	public void APromoShowsTheServedImageAndAClickOpensItsLink(string scene, string click, string link)
	{
		Start(scene);
		Run("wait 3", "click " + click);
		Assert.Equal((64f, 32f), (PromoImage().rect.width, PromoImage().rect.height));
		Assert.Equal(new[] { "OpenURL " + link }, Printed());
	}

	[Theory]
	[InlineData("missing.txt")]
	[InlineData("broken.txt")]
	public void APromoThatFailsToLoadLeavesNoImageAndAClickOpensTheOfflineUrl(string promo)
	{
		// Neither file yields an image, because missing.txt is not served and broken.txt's image
		// gets 404; the clicks fall back to the offline URLs.
		Start("Splash", promo, promo);
		Run("wait 185", "click OnSplashClick");
		Assert.Null(PromoImage());
		Assert.Null(Find("Ad").GetComponent<Image>().sprite);
		Start("exit_ad", promo, promo);
		Run("wait 3", "click OnExitClick");
		Assert.Null(PromoImage());
		Assert.Equal(new[] { "OpenURL " + Constant.OFFLINE_SPLASH_URL, "OpenURL " + Constant.OFFLINE_EXIT_URL }, Printed());
	}

	[Fact]
	public void TheMenuPlaysOpensTheStoreAndBackShowsTheExitPromoAndAnAd()
	{
		Start("Menu");
		// The two store links print first; back in the menu then loads exit_ad and shows an
		// interstitial.
		Run("click MoreButton", "click RateButton", "back");
		Assert.Equal("exit_ad", Application.loadedLevelName);
		Assert.All(Printed().Take(2), line => Assert.StartsWith("OpenURL https://play.google.com/store/apps/", line));
		Assert.Equal("Interstitial shown", Printed()[2]);
		Start("Menu");
		Run("click PlayButton");
		Assert.Equal("Moving_Platform", Application.loadedLevelName);
	}

	[Fact]
	public void TheGarageCameraCirclesItsTargetLookingAtItAndTurnsBack()
	{
		Start("Menu");
		var camera = Find("Camera").transform;
		Run("wait 2500");
		var p = camera.position;
		Assert.True(p.x > 1);
		// With the target at (0, 0, 10), the camera stays 10 from it. Facing the target, forward
		// is (target − position) / 10, so forward.x = −p.x / 10.
		Assert.Equal(10, Math.Sqrt(p.x * p.x + (p.z - 10) * (p.z - 10)), 3);
		Assert.Equal(-p.x / 10, camera.forward.x, 3);
		Assert.Equal((10 - p.z) / 10, camera.forward.z, 3);
		Run("wait 2500");
		Assert.Equal(0, camera.position.x, 2);
		Assert.Equal(0, camera.position.z, 2);
	}

	[Fact]
	public void TheRunnerRunsSteersJumpsSlidesAndPicksUpCoins()
	{
		Start("Moving_Platform");
		var runner = Find("Runner");
		var player = runner.GetComponent<Player>();
		Run("wait 60", "tilt 0.5", "wait 10", "tilt 0");
		// z of 466.7 after 70 frames is 6.67 per frame; the 10 tilted frames moved the runner 16.7
		// sideways.
		Assert.Equal("(16.7, 0.0, 466.7)", runner.transform.position.ToString());
		Assert.Equal("14", Text("DisText"));
		Run("swipe up");
		Assert.True(player.jump);
		Assert.Equal((5f, 80f), (runner.transform.position.y, runner.GetComponent<Rigidbody>().velocity.y));
		// Hitting a Platform ends the jump, so the swipe down starts a slide, which is over within
		// 6 frames.
		Run("hit Platform", "swipe down");
		Assert.False(player.jump);
		Assert.True(player.slide);
		Run("wait 6");
		Assert.False(player.slide);
		Run("enter Coin");
		Assert.Equal("1", Text("CoinText"));
		Assert.Equal(new[] { "Play CoinSound" }, Printed());
		// No active Coin-tagged object remains, including the one the enter command made.
		Assert.Empty(Zs("Coin"));
	}

	[Theory]
	[InlineData(1)]
	[InlineData(-1)]
	public void TiltStopsTheRunnerAtTheEdgeEitherWay(float tilt)
	{
		Start("Moving_Platform");
		var runner = Find("Runner").transform;
		Run("tilt " + tilt, "wait 30");
		float x = runner.position.x;
		Run("wait 30");
		Assert.Equal(x, runner.position.x);
		// The stop lies between 24 and one frame's step of 200/60 past it, and x then stays put.
		Assert.InRange(Math.Abs(x), 24, 24 + 200f / 60);
	}

	[Fact]
	public void AnObstacleDodgedByJumpingOrSlidingLetsTheRunGoOn()
	{
		Start("Moving_Platform");
		// Jumping before the Opponent and sliding before the Sopponent avoid game over, so nothing
		// is printed, not even an interstitial.
		Run("swipe up", "hit Opponent", "hit Platform", "swipe down", "hit Sopponent", "wait 30");
		Assert.Equal("Moving_Platform", Application.loadedLevelName);
		Assert.Empty(Printed());
	}

	[Theory]
	[InlineData("hit Sopponent")]
	[InlineData("enter Gap")]
	public void AnObstacleOrAGapEndsTheRun(string contact)
	{
		Start("Moving_Platform");
		Run(contact, "wait 20");
		Assert.Equal("GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void GameOverSavesCoinsAndDistanceShowsThemAndLeadsOn()
	{
		Start("Moving_Platform");
		// The hit's own frame and 19 more leave the run going. The next frame loads GameOver, with
		// coin 1 and distance 4 saved.
		Run("wait 1", "enter Coin", "hit Opponent", "wait 19");
		Assert.Equal("Moving_Platform", Application.loadedLevelName);
		Run("wait 1");
		Assert.Equal(("GameOver", 1, 4), (Application.loadedLevelName, PlayerPrefs.GetInt("coin"), PlayerPrefs.GetInt("Dis")));
		Assert.Equal("Interstitial shown", Printed().Last());
		Run("wait 1");
		Assert.Equal(("1", "4"), (Text("CoinText"), Text("DisText")));
		Run("click MenuButton");
		Assert.Equal("Menu", Application.loadedLevelName);
		Start("GameOver");
		Run("click ReplayButton");
		Assert.Equal("Moving_Platform", Application.loadedLevelName);
	}

	static Platform StartRun()
	{
		Start("Moving_Platform");
		return Find("Runner").GetComponent<Platform>();
	}

	static void UntilTheNextKindRepeats(Platform platform, bool repeats)
	{
		int kind, segment;
		// Advances segment by segment until the next kind equals the kind that was next before the
		// step (repeats) or differs from it.
		do
		{
			kind = platform.Next_Platform_Number;
			segment = platform.iCurrent_Platform_Num;
			RunUntil(() => platform.iCurrent_Platform_Num > segment);
		} while ((platform.Next_Platform_Number == kind) != repeats);
	}

	static float ToTheEndOfASegmentOfAnotherKind(Platform platform)
	{
		UntilTheNextKindRepeats(platform, false);
		float next = platform.Next_Platform.transform.position.z;
		RunUntil(() => platform.transform.position.z > next + 50);
		return next;
	}

	[Fact]
	public void EachPassedSegmentMakesWayForARandomNextOne()
	{
		var platform = StartRun();
		Run("wait 1");
		// The first two segments stand at 0 and 2413. Once the runner is on the second, the first
		// has moved to 4826, one segment ahead.
		Assert.Equal(new[] { 0f, 2413f }, Zs("Platform"));
		RunUntil(() => platform.iCurrent_Platform_Num == 2);
		Assert.Equal(new[] { 2413f, 4826f }, Zs("Platform"));
	}

	[Fact]
	public void TheWorldChangesAtTheSeventhSegment()
	{
		var platform = StartRun();
		RunUntil(() => platform.iCurrent_Platform_Num == 6);
		Assert.StartsWith("Jungle", platform.Next_Platform.name);
		RunUntil(() => platform.iCurrent_Platform_Num == 8);
		Assert.StartsWith("Jungle", platform.Current_Platform.name);
		Assert.StartsWith("Desert", platform.Next_Platform.name);
	}

	[Fact]
	public void ObstaclesStandOnTheNextSegmentAndThoseLeftBehindMoveOn()
	{
		var platform = StartRun();
		var opponent = platform.GetComponent<Opponent>();
		var positions = Field<int[][]>(opponent, "Opp_Position");
		var shown = Field<int[]>(opponent, "Platform_Opp_Show");
		RunUntil(() => platform.iCurrent_Platform_Num == 2);
		int kind = platform.Next_Platform_Number;
		// There are four obstacles in all: as many as the kind shows stand on the segment ahead,
		// and the rest wait at -1000.
		Assert.Equal(On(platform, positions[kind].Take(shown[kind])).Concat(Enumerable.Repeat(-1000f, 4 - shown[kind])).OrderBy(z => z), Zs("Opponent", "Sopponent"));
		float next = ToTheEndOfASegmentOfAnotherKind(platform);
		kind = platform.Next_Platform_Number;
		// The filter z >= next drops obstacles left on the passed segment; those ahead must match
		// the new kind.
		Assert.Equal(On(platform, positions[kind].Take(shown[kind])), Zs("Opponent", "Sopponent").Where(z => z >= next));
	}

	[Fact]
	public void AnEmptySegmentFollowedByOneOfTheSameKindKeepsItsObstaclesAway()
	{
		Platform platform;
		int[] shown;
		int kind;
		// Restarts until the random order gives an obstacle-free kind twice in a row.
		do
		{
			platform = StartRun();
			shown = Field<int[]>(platform.GetComponent<Opponent>(), "Platform_Opp_Show");
			RunUntil(() => platform.iCurrent_Platform_Num == 2);
			kind = platform.Next_Platform_Number;
			if (shown[kind] == 0)
				RunUntil(() => platform.iCurrent_Platform_Num == 3);
		} while (shown[kind] != 0 || platform.Next_Platform_Number != kind);
		Run("wait 1");
		Assert.Equal(new[] { -1000f, -1000f, -1000f, -1000f }, Zs("Opponent", "Sopponent"));
	}

	[Fact]
	public void CoinsStandOnTheNextSegmentAndThoseLeftBehindMoveOn()
	{
		var platform = StartRun();
		var positions = Field<int[][]>(platform.GetComponent<Coins>(), "Coin_Position");
		RunUntil(() => platform.iCurrent_Platform_Num == 2);
		Assert.Equal(On(platform, positions[platform.Next_Platform_Number]), Zs("Coin"));
		float next = ToTheEndOfASegmentOfAnotherKind(platform);
		Assert.Equal(On(platform, positions[platform.Next_Platform_Number]), Zs("Coin").Where(z => z >= next));
	}

	[Fact]
	public void CoinsLeftBehindWaitWhileTheNextSegmentIsOfTheSameKind()
	{
		var platform = StartRun();
		RunUntil(() => platform.iCurrent_Platform_Num == 2);
		UntilTheNextKindRepeats(platform, true);
		float end = platform.Next_Platform.transform.position.z;
		RunUntil(() => platform.transform.position.z > end);
		// Two coins are still behind the runner at the end of a segment whose next is of the same
		// kind.
		Assert.Equal(2, Zs("Coin").Count(z => z < end));
	}
}
