// Plays Unity's part: builds the two levels in code, loads the menu, then runs typed commands.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the level builders that Host runs on each load, and a command reader over standard input
/// that drives frames, clicks, keys and drags and prints the live state.
/// </summary>
public static class Program {

	/// <summary>
	/// The builders must be registered before Host.Load, which looks the name up in the level
	/// table. The first Frame runs Awake and Start for the menu's components before any command is
	/// read.
	/// </summary>
	public static void Main()
	{
		RegisterLevels();
		Host.Load("Menu");
		Host.Frame();
		string line;
		// ReadLine returns null at the end of input, which ends the loop and the program.
		while ((line = Console.ReadLine()) != null)
		{
			// Empty entries are dropped, so extra spaces are harmless. Any exception, such as a
			// missing argument or a failed parse, is printed, and the next line is still read.
			try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}

	/// <summary>
	/// Main and each test's constructor both call this. A repeat only overwrites the entry under
	/// the same name.
	/// </summary>
	public static void RegisterLevels()
	{
		Host.RegisterLevel("Menu", Menu);
		Host.RegisterLevel("Game", Game);
	}

	/// <summary>
	/// Creates a named object at (x, y, z) and returns its component of type T.
	/// </summary>
	static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component, new()
	{
		var obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, z);
		// Every GameObject makes its own Transform in its constructor, so for T = Transform this
		// returns that one instead of adding a second. Any other type is added fresh.
		return obj.GetComponent<T>() ?? obj.AddComponent<T>();
	}

	/// <summary>
	/// The main menu: camera, side targets, side buttons and banner.
	/// </summary>
	public static void Menu()
	{
		var menu = Add<ChessMenu>("ChessMenu");
		menu.cam = Add<SmoothFollow>("Camera", 0, 10, -10);
		menu.whiteSideTarget = Add<Transform>("WhiteSideTarget", 0, 8, -8);
		menu.whiteSideTarget.localEulerAngles = new Vector3(45, 0, 0);
		menu.blackSideTarget = Add<Transform>("BlackSideTarget", 0, 8, 8);
		// The black target mirrors the white one: z 8 instead of -8, turned 180 degrees about y.
		menu.blackSideTarget.localEulerAngles = new Vector3(45, 180, 0);
		menu.leftButton = new GameObject("LeftButton");
		menu.rightButton = new GameObject("RightButton");
		menu.nmenu = Add<NMenu>("NMenu");
		var banner = Add<BannerSetup>("BannerSetup");
		banner.menuWidget = Add<UIWidget>("MenuWidget");
		// The banner's menu widget and ChessMenu.MenuWidget are one object, so both act on the
		// same active state.
		menu.MenuWidget = banner.menuWidget.gameObject;
		banner.bannerWidget = Add<UIWidget>("BannerWidget");
		banner.userWidget = Add<UIWidget>("UserWidget");
		banner.uiRoot = Add<UIRoot>("UIRoot");
		banner.uiRoot.manualHeight = 720;
	}

	/// <summary>
	/// The game: menus, sounds, scene widgets, board, clock, camera and highlights.
	/// </summary>
	public static void Game()
	{
		Add<NGameMenu>("NGameMenu");
		// The AudioSource and SoundPlayer share one object, so SoundPlayer's Awake finds the
		// source with GetComponent.
		Add<AudioSource>("SoundPlayer").gameObject.AddComponent<SoundPlayer>();
		var scene = Add<ChessGameScene>("ChessGameScene");
		scene.centerSprite = Add<UISprite>("CenterSprite");
		scene.nextLevelButton = Add<UISprite>("NextLevelButton");
		scene.backButton = Add<UISprite>("BackButton");
		scene.topWidget = Add<UIWidget>("TopWidget");
		scene.centerLabel = Add<UILabel>("CenterLabel");
		scene.topLabel = Add<UILabel>("TopLabel");
		scene.buttonIII = Add<UISprite>("ButtonIII");
		scene.buttonII = Add<UISprite>("ButtonII");
		scene.buttonI = Add<UISprite>("ButtonI");
		// Each public AudioClip field of the scene gets a clip named after the field, so playing
		// it prints that name. The tests compare against such names, for example winSound.
		foreach (var field in typeof(ChessGameScene).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			field.SetValue(scene, new AudioClip { name = field.Name });
		var board = Add<BoardRotator>("Board");
		board.blackAngles = new Vector3(0, 180, 0);
		var clock = Add<Clock>("Clock");
		// Each clock button gets a Renderer, whose material colour the tests and the show command
		// read.
		clock.button_0 = Add<Renderer>("Button_0", 0, 0, 1).gameObject;
		clock.button_1 = Add<Renderer>("Button_1", 0, 0, -1).gameObject;
		clock.arrow_0 = Add<Transform>("Arrow_0");
		clock.arrow_1 = Add<Transform>("Arrow_1");
		clock.deltaAngle = 6;
		clock.hight_top = 0.3f;
		clock.color_top = 200;
		clock.color_bottom = 100;
		Add<ForCamera>("Camera", 0, 10, -10).transform.localEulerAngles = new Vector3(45, 0, 0);
		var lighting = Add<PieceLighting>("PieceLighting");
		// Both highlight prefabs are inactive, so the show command, which lists only active
		// objects, leaves them out.
		lighting.greenPrefub = new GameObject("GreenPiece");
		lighting.greenPrefub.SetActive(false);
		lighting.redPrefub = new GameObject("RedPiece");
		lighting.redPrefub.SetActive(false);
	}

	static void Run(string[] words)
	{
		// A blank line gives an empty array, so FirstOrDefault yields null and the default case
		// prints an empty command.
		switch (words.FirstOrDefault())
		{
		case "frames":
			Host.Frames(int.Parse(words[1]));
			break;
		case "click":
			// The form is click Type.Method [arg]. The argument is optional and is null when
			// absent.
			Click(words[1], words.ElementAtOrDefault(2));
			break;
		case "key":
			// The key is held for exactly one frame and then released, so Input.GetKey sees it
			// only in that frame.
			Host.HeldKeys.Add(Enum.Parse<KeyCode>(words[1]));
			Host.Frame();
			Host.HeldKeys.Clear();
			break;
		case "drag":
			Drag(float.Parse(words[1]), float.Parse(words[2]));
			break;
		case "show":
			Show();
			break;
		case "info":
			Console.WriteLine("Languages: " + string.Join(", ", ProjectInfo.AvailableLanguages));
			foreach (var build in ProjectInfo.Builds) Console.WriteLine(build.ToString());
			break;
		default:
			Console.WriteLine("unknown command: " + string.Join(" ", words));
			break;
		}
	}

	/// <summary>
	/// Calls a public method on the live component of that type, as an NGUI button's click would.
	/// </summary>
	static void Click(string target, string arg)
	{
		string[] parts = target.Split('.');
		// The first live component whose type name matches is used, in the order Host lists
		// objects and then each object's components.
		var component = Host.Components.FirstOrDefault(c => c.GetType().Name == parts[0]);
		var method = component == null ? null : component.GetType().GetMethod(parts[1]);
		if (method == null)
		{
			Console.WriteLine("no live component with that method: " + target);
			return;
		}
		var parameters = method.GetParameters();
		// Only the first parameter is filled, and a method without parameters gets null arguments.
		// For example, click NGameMenu.OnPauseButton_Click toggles the pause.
		method.Invoke(component, parameters.Length == 0 ? null : new[] { Parse(parameters[0].ParameterType, arg) });
	}

	/// <summary>
	/// Enums parse by member name, Vector3 from text such as 1,0,2, and every other type as an int.
	/// A missing argument makes each branch throw.
	/// </summary>
	static object Parse(Type type, string arg)
	{
		if (type.IsEnum) return Enum.Parse(type, arg);
		if (type != typeof(Vector3)) return int.Parse(arg);
		float[] v = arg.Split(',').Select(float.Parse).ToArray();
		return new Vector3(v[0], v[1], v[2]);
	}

	/// <summary>
	/// Presses the left button at the screen's centre, moves it by dx, dy over five frames and
	/// releases it.
	/// </summary>
	public static void Drag(float dx, float dy)
	{
		// Integer halves of the screen size, so a 1280 by 720 screen starts at (640, 360).
		var start = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Input.mousePosition = start;
		Host.MouseButton = true;
		// The first frame sees the button down while wasPressed is still false, so
		// GetMouseButtonDown is true only there. After each frame the pointer advances a fifth of
		// the way: for dx 100 it moves to 20, 40, 60, 80, then 100.
		for (int i = 1; i <= 5; i++)
		{
			Host.Frame();
			Input.mousePosition = new Vector3(start.x + dx * i / 5, start.y + dy * i / 5, 0);
		}
		// This frame sees the final position with the button still down. The next one follows the
		// release, and GetMouseButtonUp is true there because wasPressed is still set.
		Host.Frame();
		Host.MouseButton = false;
		Host.Frame();
	}

	static void Show()
	{
		Console.WriteLine($"Side {ChessSetting.Side}, Level {ChessSetting.Level}, CurrentLevel {ChessSetting.CurrentLevel}, LevelIntro {ChessSetting.LevelIntro}");
		foreach (var component in Host.Components)
		{
			if (component is NGameMenu menu) Console.WriteLine("NGameMenu " + menu.State);
			if (component is ChessGameScene scene) Console.WriteLine("ChessGameScene " + scene.State);
		}
		// Only active objects are listed. A widget adds its alpha, a label adds its text and
		// gradient, and an object with a Renderer adds its material colour.
		foreach (var obj in Host.Objects.Where(o => o.activeSelf))
		{
			string line = $"{obj.name} at {obj.transform.position} angles {obj.transform.localEulerAngles}";
			var widget = obj.GetComponent<UIWidget>();
			if (widget != null) line += " alpha " + widget.alpha;
			if (widget is UILabel label) line += $" text {label.text} gradient {label.gradientTop} {label.gradientBottom}";
			if (obj.renderer != null) line += " colour " + obj.renderer.material.color;
			Console.WriteLine(line);
		}
	}
}
