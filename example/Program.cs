/*
 * Runs the game's scripts without the Unity player. It starts the scene named by the first
 * argument, or Splash, then reads one command per line from standard input. A failing line and its
 * exception message go to standard error, and reading carries on. Build is installed as the
 * engine's loader, so every load rebuilds the scene from new GameObjects wired by hand, including
 * loads a script requests. Command turns a line into simulated input or a message, then advances
 * one frame, except for wait, tilt, show and unknown commands.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scenes.Start(args.Length > 0 ? args[0] : "Splash");
for (string line; (line = Console.ReadLine()) != null;)
{
	try
	{
		Scenes.Command(line);
	}
	catch (Exception e)
	{
		Console.Error.WriteLine(line + ": " + e.Message);
	}
}

public static class Scenes
{
	public static void Start(string scene)
	{
		Constant.SPLASH_URL = Environment.GetEnvironmentVariable("SPLASH_URL") ?? Constant.SPLASH_URL;
		Constant.EXIT_URL = Environment.GetEnvironmentVariable("EXIT_URL") ?? Constant.EXIT_URL;
		// The loader must be in place before Load, which calls it directly.
		Engine.loader = Build;
		Engine.Load(scene);
	}

	static void Build(string scene)
	{
		switch (scene)
		{
		case "Splash":
			var loading = Add<LoadingScript>("Loading");
			loading.loadingTime = 3;
			loading.loadingBar = Add<Image>("LoadingBar");
			loading.mImg_Ad = Add<Image>("Ad");
			loading.mImg_Exit = Add<Image>("Close");
			loading.percent = Add<Text>("Percent");
			loading.mFront = Add<ReadText>("Front");
			Add<SplashScreen>("SplashScreen");
			break;
		case "Menu":
			Add<Menu>("Menu");
			var garage = Add<GarageScript>("Camera");
			// The camera object stays at the origin, so its target stands 10 units ahead on z, the
			// centre the garage test expects the camera to circle.
			garage.target = new GameObject("Garage");
			garage.target.transform.position = new Vector3(0, 0, 10);
			break;
		case "Moving_Platform":
			// Player, Platform, Opponent, Coins and SwipeControll share this one object, so a
			// message sent to it reaches all of them.
			var runner = new GameObject("Runner");
			runner.AddComponent<Rigidbody>();
			runner.AddComponent<SwipeControll>();
			var player = runner.AddComponent<Player>();
			player.mPlayerHero = Add<Animator>("Hero").gameObject;
			player.mCoinText = Add<Text>("CoinText");
			player.mDisText = Add<Text>("DisText");
			player.mCoinSound = Add<AudioSource>("CoinSound");
			var platform = runner.AddComponent<Platform>();
			platform.Jungle_Platform = Prefabs("Jungle");
			platform.Desert_Platform = Prefabs("Desert");
			platform.Snow_Platform = Prefabs("Snow");
			runner.AddComponent<Opponent>().Opponent_Prefb = new[] { Prefab("Opponent", "Opponent"), Prefab("Sopponent", "Sopponent") };
			runner.AddComponent<Coins>().Opponent_Prefb = Prefab("Coin", "Coin");
			break;
		case "GameOver":
			var gameover = Add<Gameover>("Gameover");
			gameover.mCoinText = Add<Text>("CoinText");
			gameover.mDisText = Add<Text>("DisText");
			break;
		case "exit_ad":
			Add<ReadTextExit>("ExitAd");
			break;
		default:
			Console.Error.WriteLine("no scene " + scene);
			break;
		}
	}

	static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	static GameObject Prefab(string name, string tag)
	{
		var prefab = new GameObject(name) { tag = tag };
		// Templates are inactive, so Show and searches for active objects list only the copies
		// made from them.
		prefab.SetActive(false);
		return prefab;
	}

	static GameObject[] Prefabs(string world)
	{
		return Enumerable.Range(0, 8).Select(i => Prefab(world + i, "Platform")).ToArray();
	}

	public static void Command(string line)
	{
		// An empty or blank line yields no words, so FirstOrDefault gives null and the line falls
		// to the unknown-command branch.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
		case "wait":
			for (int i = int.Parse(words[1]); i > 0; i--)
				Engine.Frame();
			return;
		case "tilt":
			Input.acceleration = new Vector3(float.Parse(words[1]), 0, 0);
			return;
		case "swipe":
			// A press and then a release 200 units up or down, one frame apart; any word but up
			// means down.
			Input.mousePosition = new Vector3(0, 0, 0);
			Input.mousePressed = true;
			Engine.Frame();
			Input.mousePosition = new Vector3(0, words[1] == "up" ? 200 : -200, 0);
			Input.mouseReleased = true;
			break;
		case "back":
			Input.key = KeyCode.Escape;
			break;
		case "click":
			// Sends to the first object whose first MonoBehaviour has a public method of that
			// name; First throws when none has one.
			Engine.objects.First(o => o.GetComponent<MonoBehaviour>()?.GetType().GetMethod(words[1]) != null).SendMessage(words[1]);
			break;
		case "hit":
			Runner().SendMessage("OnCollisionEnter", new Collision { gameObject = Touch(words[1]) });
			break;
		case "enter":
			Runner().SendMessage("OnTriggerEnter", Touch(words[1]).AddComponent<Collider>());
			break;
		case "show":
			Show();
			return;
		default:
			Console.Error.WriteLine("unknown command: " + line);
			return;
		}
		// Runs one frame so the scripts read the input; Frame then clears the press, the release
		// and the key.
		Engine.Frame();
	}

	static GameObject Runner()
	{
		return Engine.objects.First(o => o.GetComponent<Player>() != null);
	}

	static GameObject Touch(string tag)
	{
		var touched = new GameObject(tag) { tag = tag };
		touched.transform.position = Runner().transform.position;
		return touched;
	}

	static void Show()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (var o in Engine.objects.Where(o => o.activeSelf))
		{
			var text = o.GetComponent<Text>();
			var image = o.GetComponent<Image>();
			var sprite = image?.sprite == null ? "none" : image.sprite.rect.width + "x" + image.sprite.rect.height;
			Console.WriteLine(o.name + " " + o.tag + " " + o.transform.position + (text != null ? " \"" + text.text + "\"" : "") + (image != null ? " fill " + image.fillAmount.ToString("0.00") + " sprite " + sprite : ""));
		}
	}
}
