/*
 * Exercises the menu, banner, board, intro, pause, stage buttons, clock, camera, highlights,
 * sounds, settings and project files by loading levels that Program builds, stepping Host's frames
 * and asserting on the resulting state. Host, PlayerPrefs and the Instance fields are static and
 * shared, so the assembly attribute turns off parallel runs. The constructor resets settings and
 * the screen before every test. Load builds a level and runs its first frame. Play also fixes the
 * stage and skips the intro. Printed captures what playing a sound writes to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of jobs.md, then the rules they rest on; each on a fresh level that the
/// example builds, driven through the stand-in's frames.
/// </summary>
public class JobTests {

	/// <summary>
	/// xUnit makes a new instance for every test, so this reset runs before each one and no saved
	/// setting carries over.
	/// </summary>
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		Program.RegisterLevels();
		Screen.width = 1280;
		Screen.height = 720;
	}

	/// <summary>
	/// Host.Load only builds the level. The frame after it runs Awake and Start, leaving the level
	/// started.
	/// </summary>
	static void Load(string level)
	{
		Host.Load(level);
		Host.Frame();
	}

	/// <summary>
	/// Single throws when there are no live components of T or more than one, so it also checks
	/// that a load replaced the earlier level's objects.
	/// </summary>
	static T Find<T>() { return Host.Components.OfType<T>().Single(); }

	/// <summary>
	/// Starts the game level at that stage without the intro, so it is in play after one frame.
	/// </summary>
	static ChessGameScene Play(int stage)
	{
		// The Level setter clamps the stage to 1 through 4, as the settings test shows.
		ChessSetting.Level = stage;
		ChessSetting.LevelIntro = false;
		Load("Game");
		return ChessGameScene.Instance;
	}

	static string Printed(Action action)
	{
		var output = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		action();
		Console.SetOut(output);
		return writer.ToString();
	}

	[Fact]
	public void MenuChoosesTheSideAndLoadsTheGame()
	{
		ChessSetting.Side = ChessSetting.Sides.Black;
		// With CurrentLevel 7, the menu is expected to set Level to 4, the top stage, and to turn
		// LevelIntro back on.
		ChessSetting.CurrentLevel = 7;
		ChessSetting.LevelIntro = false;
		Load("Menu");
		var menu = Find<ChessMenu>();
		Assert.Same(menu.blackSideTarget, menu.cam.Target);
		Assert.Equal(4, ChessSetting.Level);
		Assert.True(ChessSetting.LevelIntro);
		Assert.False(menu.leftButton.activeSelf);
		float z = menu.cam.transform.position.z;
		// SmoothFollow covers 3 × 0.02 = 0.06 of the remaining distance per frame. So z gains more
		// than 0.1 yet, since the Lerp fraction stays below 1, never passes the target.
		Host.Frame();
		Assert.InRange(menu.cam.transform.position.z, z + 0.1f, menu.blackSideTarget.position.z);

		menu.OnPlayButton();
		Assert.False(menu.MenuWidget.activeSelf);
		Assert.False(menu.nmenu.enabled);
		Assert.True(menu.leftButton.activeSelf && menu.rightButton.activeSelf);
		// Escape held for one frame is expected to undo OnPlayButton: the menu widget and NMenu
		// return, and the side buttons hide.
		Host.HeldKeys.Add(KeyCode.Escape);
		Host.Frame();
		Host.HeldKeys.Clear();
		Assert.True(menu.MenuWidget.activeSelf && menu.nmenu.enabled);
		Assert.False(menu.leftButton.activeSelf || menu.rightButton.activeSelf);

		menu.SelectWhite();
		Assert.Equal(ChessSetting.Sides.White, ChessSetting.Side);
		Assert.Same(menu.whiteSideTarget, menu.cam.Target);
		// SelectWhite only requests the Game level. LoadLevel takes effect at the end of this
		// frame.
		Host.Frame();
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(1280, 720, 1, 115)]
	[InlineData(720, 1280, 1, 64)]
	[InlineData(1280, 720, 0, 0)]
	public void BannerSetsTheAnchors(int width, int height, int banner, int offset)
	{
		Screen.width = width;
		Screen.height = height;
		PlayerPrefs.SetInt("Banner", banner);
		// There is no frame yet, so the anchors can be set to -1 before BannerSetup runs. A value
		// still at -1 would show it never wrote that anchor.
		Host.Load("Menu");
		var setup = Find<BannerSetup>();
		setup.menuWidget.bottomAnchor.absolute = setup.userWidget.bottomAnchor.absolute = setup.bannerWidget.topAnchor.absolute = -1;
		Host.Frame();
		// With Banner 0, the banner widget must hide and every offset must be 0.
		Assert.Equal(banner == 1, setup.bannerWidget.gameObject.activeSelf);
		Assert.Equal(offset, setup.menuWidget.bottomAnchor.absolute);
		Assert.Equal(offset, setup.userWidget.bottomAnchor.absolute);
		Assert.Equal(offset, setup.bannerWidget.topAnchor.absolute);
	}

	[Theory]
	[InlineData(ChessSetting.Sides.White)]
	[InlineData(ChessSetting.Sides.Black)]
	public void BoardTakesTheSavedSideOnItsFirstFrame(ChessSetting.Sides side)
	{
		ChessSetting.Side = side;
		// whiteAngles is replaced before the first frame, so a white board reading 90 shows the
		// rotator used its field. Black uses the builder's yaw of 180.
		Host.Load("Game");
		var rotator = Find<BoardRotator>();
		var board = rotator.gameObject;
		rotator.whiteAngles = new Vector3(0, 90, 0);
		Host.Frame();
		Assert.Equal(side == ChessSetting.Sides.White ? 90f : 180f, board.transform.localEulerAngles.y);
		// The rotator is expected to destroy itself, and Destroy takes effect at the end of that
		// same frame.
		Assert.Null(board.GetComponent<BoardRotator>());
	}

	[Theory]
	[InlineData(3, "III", 90f / 255)]
	[InlineData(2, "II", 219f / 255)]
	[InlineData(1, "I", 1f)]
	[InlineData(4, null, 0f)]
	public void StageStyleTheLabels(int stage, string text, float green)
	{
		var scene = Play(stage);
		foreach (var label in new[] { scene.centerLabel, scene.topLabel })
		{
			Assert.Equal(text, label.text);
			Assert.Equal(green, label.gradientTop.g);
		}
	}

	[Fact]
	public void IntroFadesTheStageInAndOutOnceThenTheBoardShows()
	{
		// Unlike Play, this leaves LevelIntro at its default true, and the scene is expected to
		// clear it on load.
		Load("Game");
		var scene = ChessGameScene.Instance;
		Assert.False(ChessSetting.LevelIntro);
		// 25, 75, 75 and 30 frames sample the fade at half in, full, half out and after it ends.
		Host.Frames(25);
		Assert.Equal(0.5, scene.centerSprite.alpha, 3);
		Assert.False(scene.topWidget.gameObject.activeSelf || scene.backButton.gameObject.activeSelf);
		Host.Frames(75);
		Assert.Equal(1, scene.centerSprite.alpha, 3);
		Host.Frames(75);
		Assert.Equal(0.5, scene.centerSprite.alpha, 3);
		Host.Frames(30);
		Assert.False(scene.centerSprite.gameObject.activeSelf);
		Assert.True(scene.topWidget.gameObject.activeSelf && scene.backButton.gameObject.activeSelf);

		// Restart reloads Game at the end of the first frame, and the second frame starts the new
		// scene. With LevelIntro now false, that scene skips the intro.
		NGameMenu.Instance.OnRestartButton_Click();
		Host.Frames(2);
		scene = ChessGameScene.Instance;
		Assert.False(scene.centerSprite.gameObject.activeSelf);
		Assert.True(scene.topWidget.gameObject.activeSelf);
	}

	[Fact]
	public void PauseShowsTheStageButtonsInsteadOfTheBoard()
	{
		var scene = Play(3);
		var stageButtons = new[] { scene.buttonIII, scene.buttonII, scene.buttonI };
		NGameMenu.Instance.OnPauseButton_Click();
		Host.Frame();
		Assert.All(stageButtons, b => Assert.True(b.gameObject.activeSelf));
		Assert.False(scene.topWidget.gameObject.activeSelf || scene.backButton.gameObject.activeSelf);
		NGameMenu.Instance.OnPauseButton_Click();
		Host.Frame();
		Assert.All(stageButtons, b => Assert.False(b.gameObject.activeSelf));
		Assert.True(scene.topWidget.gameObject.activeSelf && scene.backButton.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("Go_I", 1)]
	[InlineData("Go_II", 2)]
	[InlineData("Go_III", 3)]
	public void StageButtonReloadsTheLevelAtThatStageWithItsIntro(string button, int stage)
	{
		var scene = Play(4);
		// The game is paused first, the state in which the stage buttons show.
		NGameMenu.Instance.OnPauseButton_Click();
		typeof(ChessGameScene).GetMethod(button).Invoke(scene, null);
		Assert.Equal(stage, ChessSetting.CurrentLevel);
		// One frame applies the pending load and the next starts the new scene. Instance is then
		// the new scene, at the chosen stage with its intro showing.
		Host.Frames(2);
		Assert.NotSame(scene, ChessGameScene.Instance);
		Assert.Equal(stage, ChessGameScene.Instance.level);
		Assert.True(ChessGameScene.Instance.centerSprite.gameObject.activeSelf);
	}

	[Fact]
	public void WinAboveStageOneFadesInTheNextLevelButton()
	{
		var scene = Play(2);
		scene.OnWon();
		Host.Frames(26);
		Assert.Equal(0.5, scene.nextLevelButton.alpha, 3);
		Assert.False(scene.topWidget.gameObject.activeSelf || scene.backButton.gameObject.activeSelf);
		Host.Frames(30);
		Assert.Equal(1, scene.nextLevelButton.alpha);
	}

	[Theory]
	[InlineData(2, "OnWon", "winSound", NGameMenu.NGameMenuState.Game, 1)]
	[InlineData(1, "OnWon", "winSound", NGameMenu.NGameMenuState.Won, 1)]
	[InlineData(2, "OnLost", "looseSounde", NGameMenu.NGameMenuState.Lost, 2)]
	public void WinAndLossStopClockAndCamera(int stage, string handler, string clip, NGameMenu.NGameMenuState state, int stageAfter)
	{
		var scene = Play(stage);
		Host.Frame();
		var clock = Find<Clock>();
		var camera = Find<ForCamera>();
		float arrow = clock.arrow_0.localEulerAngles.z;
		// Printed catches the clip name that the sound prints, and Trim drops the line break.
		Assert.Equal(clip, Printed(() => typeof(ChessGameScene).GetMethod(handler).Invoke(scene, null)).Trim());
		Assert.Equal(state, NGameMenu.Instance.State);
		Assert.Equal(stageAfter, ChessSetting.Level);
		// After the handler, a drag must neither turn the clock's arrow nor change the camera's
		// yaw.
		Program.Drag(200, 100);
		Assert.Equal(arrow, clock.arrow_0.localEulerAngles.z);
		Assert.Equal(0, camera.angleY);
	}

	[Fact]
	public void ClockTurnsAndLiftsTheMovingSide()
	{
		Play(3);
		var clock = Find<Clock>();
		float low = 1, high = 0;
		for (int i = 0; i < 200; i++)
		{
			Host.Frame();
			float color = clock.button_0.renderer.material.color.r;
			low = Math.Min(low, color);
			high = Math.Max(high, color);
		}
		// The expected arrow angle is 360 − 200 × 0.02 × 6 = 336.
		Assert.Equal(360 - 200 * 0.02 * clock.deltaAngle, clock.arrow_0.localEulerAngles.z, 2);
		Assert.Equal(clock.hight_top, clock.button_0.transform.localPosition.y, 3);
		// With color_top 200 and color_bottom 100, the high must be 200 × 0.0039 = 0.78, and the
		// low must fall between 150 × 0.0039 and 160 × 0.0039. The integer midpoint is (200 + 100)
		// / 2 = 150.
		Assert.Equal(clock.color_top * 0.0039f, high, 3);
		Assert.InRange(low, 0.0039f * ((clock.color_top + clock.color_bottom) / 2), 0.0039f * ((clock.color_top + clock.color_bottom) / 2 + 10));
		Assert.Equal(clock.hight_bottom, clock.button_1.transform.localPosition.y);
		Assert.Equal(clock.color_bottom * 0.0039f, clock.button_1.renderer.material.color.r, 3);

		// After SetBlack, button_1 is expected to rise and button_0 to drop. While the game is
		// paused, arrow_1 must not move.
		clock.SetBlack();
		Host.Frames(50);
		Assert.Equal(clock.hight_top, clock.button_1.transform.localPosition.y, 3);
		Assert.Equal(clock.hight_bottom, clock.button_0.transform.localPosition.y);
		float z = clock.arrow_1.localEulerAngles.z;
		NGameMenu.Instance.OnPauseButton_Click();
		Host.Frames(5);
		Assert.Equal(z, clock.arrow_1.localEulerAngles.z);
	}

	[Fact]
	public void CameraFollowsTheDragWithinItsLimits()
	{
		Play(3);
		var camera = Find<ForCamera>();
		// A drag of 100 right and 50 up should give a yaw of sense × 100 and a pitch of 45 − sense
		// × 50.
		Program.Drag(100, 50);
		Assert.Equal(camera.sense * 100, camera.angleY, 3);
		Assert.Equal(45 - camera.sense * 50, camera.angleX, 3);
		// 20 frames are expected to bring the camera's angles within 0.01 of the target angles.
		Host.Frames(20);
		Assert.Equal(camera.angleX, camera.transform.localEulerAngles.x, 2);
		Assert.Equal(camera.angleY, camera.transform.localEulerAngles.y, 2);
		// Going 200 left from sense × 100 gives −sense × 100, which is kept in the 0 to 360 range
		// as 360 − sense × 100.
		Program.Drag(-200, 0);
		Assert.Equal(360 - camera.sense * 100, camera.angleY, 3);
		// An 8-pixel drag is expected to leave the yaw as it was.
		Program.Drag(8, 0);
		Assert.Equal(360 - camera.sense * 100, camera.angleY, 3);
		// Drags far past either end must clamp the pitch to maxAngleX and minAngleX.
		Program.Drag(0, -5000);
		Assert.Equal(camera.maxAngleX, camera.angleX);
		Program.Drag(0, 5000);
		Assert.Equal(camera.minAngleX, camera.angleX);
		// The constructor's 1280 is overridden here, and Play rebuilds the level so the camera
		// starts on the wider screen.
		Screen.width = 1920;
		Play(3);
		camera = Find<ForCamera>();
		Program.Drag(100, 0);
		Assert.True(camera.angleY > 0);
	}

	[Fact]
	public void HighlightsAreActiveCopiesUntilCleared()
	{
		Play(3);
		var lighting = PieceLighting.Instance;
		lighting.AddGreenPiece(new Vector3(1, 0, 2));
		lighting.AddRedPiece(new Vector3(3, 0, 4));
		Assert.True(lighting.greenPieces.Single().activeSelf);
		Assert.Equal(4, lighting.redPieces.Single().transform.position.z);
		Assert.False(lighting.greenPrefub.activeSelf);
		var copies = lighting.greenPieces.Concat(lighting.redPieces).ToList();
		// The cleared copies are expected to be destroyed, so they leave Host's objects only at
		// the end of the next frame.
		lighting.ClearGreen();
		lighting.ClearRed();
		Assert.Empty(lighting.greenPieces.Concat(lighting.redPieces));
		Host.Frame();
		Assert.Empty(Host.Objects.Intersect(copies));
	}

	[Fact]
	public void PlaySoundPlaysOnlyCheckIceAndFire()
	{
		var scene = Play(3);
		string played = Printed(() => {
			foreach (ChessGameScene.ChessSounds sound in Enum.GetValues(typeof(ChessGameScene.ChessSounds))) scene.PlaySound(sound);
		});
		// All ChessSounds values are played, but only three lines may be printed, in enum order.
		Assert.Equal("checkSound iceSound fireSound", string.Join(" ", played.Split('\n', StringSplitOptions.RemoveEmptyEntries)));
	}

	[Fact]
	public void TakeBackRaisesTheFlag()
	{
		var scene = Play(3);
		scene.OnTakeBack();
		Assert.True(scene.TakeBackFlag);
	}

	[Fact]
	public void ProjectInfoReadsTheFilesAndRewritesTheOrientation()
	{
		string shipped = Application.streamingAssetsPath;
		// The files are copied to a temporary folder, so rewriting the orientation leaves the
		// shipped copies untouched.
		string folder = Directory.CreateTempSubdirectory().FullName;
		foreach (string file in Directory.GetFiles(shipped)) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
		Application.streamingAssetsPath = folder;
		// A screen taller than wide reports Portrait, so am_project.txt must come back with
		// landscape replaced by portrait.
		Screen.width = 720;
		Screen.height = 1280;
		Assert.Equal(new[] { SystemLanguage.English, SystemLanguage.Russian, SystemLanguage.German }, ProjectInfo.AvailableLanguages);
		Assert.Equal(2, ProjectInfo.Builds.Length);
		Assert.Equal("com.example.chess.ios\nios_paid\nios\nLanguages:\n\tEnglish\n\tFrench\npaid\nTrue", ProjectInfo.Builds[1].ToString());
		Assert.Equal(File.ReadAllText(Path.Combine(shipped, "am_project.txt")).Replace("landscape", "portrait"), File.ReadAllText(Path.Combine(folder, "am_project.txt")));
		// An unknown language code must throw KeyNotFoundException.
		Assert.Throws<KeyNotFoundException>(() => new ProjectInfo.Build("", "", "", JSON.Parse("[\"XX\"]").AsArray, "", false));
	}

	[Fact]
	public void SettingsDefaultToStageThreeWithIntroAndClampTheStage()
	{
		// The constructor's DeleteAll leaves nothing saved, so these are the getters' defaults.
		Assert.Equal(3, ChessSetting.Level);
		Assert.True(ChessSetting.LevelIntro);
		ChessSetting.Level = 0;
		Assert.Equal(1, ChessSetting.Level);
		ChessSetting.Level = 9;
		Assert.Equal(4, ChessSetting.Level);
	}

	[Fact]
	public void ClockSidesIgnoreTheSideAlreadyMoving()
	{
		// Calling the setter of the side already moving before every frame must give the same rise
		// as calling it once.
		Assert.Equal(Rise(false, false), Rise(false, true));
		Assert.Equal(Rise(true, false), Rise(true, true));
	}

	/// <summary>
	/// The height of the moving side's button after five frames, calling its setter before each.
	/// </summary>
	static float Rise(bool black, bool again)
	{
		// Each call loads a fresh level, so the two runs compared do not share a clock.
		Play(3);
		var clock = Find<Clock>();
		if (black) clock.SetBlack();
		for (int i = 0; i < 5; i++)
		{
			if (again && black) clock.SetBlack();
			if (again && !black) clock.SetWhite();
			Host.Frame();
		}
		return (black ? clock.button_1 : clock.button_0).transform.localPosition.y;
	}
}
