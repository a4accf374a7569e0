/*
 * Each test loads the scene through Play at a saved level, drives frames, touches and clicks, then
 * checks menus, colours, maze rotations, balls, score and saved preferences. Tests that set
 * environment variables or redirect Console put them back in finally blocks, so the tests after
 * them see the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, played through the example's scene.
/// </summary>
public class JobTests {
	[Fact]
	public void StartComesUpAtTheSavedLevel() {
		Play.Load(8);
		var game = Play.Game;

		Assert.Equal(8, Play.Level.GetLevel());
		Assert.True(Play.UI.startMenu.activeSelf);
		Assert.True(Play.UI.settings1.activeSelf);
		Assert.False(Play.UI.settings2.activeSelf);
		// Level 8 is expected to use row 1 of mapColors: column 1 for the background, 0 for the
		// walls and 2 for the balls.
		Assert.Equal(GameMgr.mapColors[1, 1], game.background.GetComponent<MeshRenderer>().material.color);
		Assert.All(Play.Walls(game.mazes[0]), wall => Assert.Equal(GameMgr.mapColors[1, 0], wall.GetComponent<MeshRenderer>().material.color));
		// The first maze lies flat at x 0, while the next two wait turned to 90 degrees.
		Assert.Equal(0, Play.Angles(game.mazes[0]).x);
		Assert.Equal(15, Play.Balls().Count);
		Assert.All(Play.Balls(), ball => {
			Assert.Equal(GameMgr.mapColors[1, 2], ball.GetComponent<MeshRenderer>().material.color);
			Assert.True(ball.transform.position.magnitude < 2.1f);
		});
		Assert.Equal(90, Play.Angles(game.mazes[1]).x);
		Assert.Equal(90, Play.Angles(game.mazes[2]).x);
	}

	[Fact]
	public void DragTurnsTheMazeAndStartsTheGame() {
		Play.Load(1);
		var maze = Play.Game.mazes[0];

		// From straight above the centre to straight right of it, 500 points out: a quarter turn
		// clockwise at R = 500 / 960.
		Engine.finger = new Vector2(540, 1460);
		// The finger goes down on this frame, and the start menu stays up until the finger moves.
		Engine.RunFrame();
		Assert.True(Play.UI.startMenu.activeSelf);
		Play.Drag(1040, 960);

		// R = 500 / 960 ≈ 0.521, so the expected z is -90 × (1 + 1.5625) = -230.625, checked to 2
		// decimals.
		Assert.Equal(-90 * (1 + 3 * 500 / 960f), Play.Angles(maze).z, 2);
		Assert.False(Play.UI.startMenu.activeSelf);
		Assert.True(Play.UI.gameMenu.activeSelf);
	}

	[Fact]
	public void AMazePassesOnceItsBallsHaveLeft() {
		Play.Load(1);
		var game = Play.Game;

		Play.Until(() => Play.Level.GetProgress() == 1);
		// Score 110: the popups add up to 10 from the balls, and the perfect bonus adds 100.
		Assert.Equal(10 * 1 + 100, Play.Level.GetScore());
		Assert.Equal(10, game.scoreIncrementDisplayMgr.scoreIncrementPool.used.Sum(popup => int.Parse(popup.GetComponent<Text>().text)));
		Assert.True(Play.UI.perfectContainer.activeSelf);
		Assert.Equal("+100", Play.UI.perfectAddScoreOutput.text);

		// The camera ends at y -31, 36 units down, where the 10 balls of the next maze wait within
		// 2.1 of (0, -36, 0).
		Play.Until(() => Play.Camera.position.y == 5 - 36);
		Assert.Equal(10, Play.Balls().Count);
		Assert.All(Play.Balls(), ball => Assert.True((ball.transform.position - new Vector3(0, -36, 0)).magnitude < 2.1f));
		// The next maze must turn flat within one second, or 60 frames; by then the passed one
		// stands at -90.
		Play.Until(() => Play.Angles(game.mazes[1]).x == 0, 1);
		Assert.Equal(-90, Play.Angles(game.mazes[0]).x);
	}

	[Fact]
	public void ALevelEndsAfterTheThirdMaze() {
		Play.Load(1);
		var output = new StringWriter();
		// The leaderboard report is found in the captured output, and the finally block restores a
		// standard output writer even if Until times out.
		Console.SetOut(output);
		try {
			Play.Until(() => Play.UI.finishMenu.activeSelf);
		} finally {
			Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		}

		Assert.Contains($"score {Play.Level.GetBestScore()} reported to lb_top_score", output.ToString());
		Assert.Equal(2, Play.Level.GetLevel());
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		// The finish animation holds all 200 parts of its pool.
		Assert.Equal(200, Play.Game.finishAnimationMgr.finishAnimationParts.used.Count);
		Assert.True(Play.Game.continueButton.activeSelf);
		Assert.False(Play.Game.additionalBallsOutput.gameObject.activeSelf);
	}

	[Fact]
	public void ANewGroupOfFiveLevelsAnnouncesMoreBalls() {
		// Going from level 10 to 11 starts a new group of five, whereas from 1 to 2 the output
		// stays hidden.
		Play.Load(10);
		Play.Until(() => Play.UI.finishMenu.activeSelf);

		var sizes = new List<int>();
		Play.Until(() => {
			sizes.Add(Play.Game.additionalBallsOutput.fontSize);
			return Play.Game.continueButton.activeSelf;
		}, 2);
		// Over at most 2 seconds the font grows to 230 and settles back at 200 by the time the
		// continue button shows.
		Assert.Equal(230, sizes.Max());
		Assert.Equal(200, sizes.Last());
		Assert.True(Play.Game.additionalBallsOutput.gameObject.activeSelf);
	}

	[Fact]
	public void ContinueStartsTheNextLevel() {
		Play.Load(5);
		Play.Until(() => Play.Game.continueButton.activeInHierarchy);

		Play.Click("ContinueButton");
		Assert.Equal(6, Play.Level.GetLevel());
		Assert.True(Play.UI.startMenu.activeSelf);
		Assert.False(Play.UI.finishMenu.activeSelf);
		Assert.Equal(GameMgr.mapColors[1, 1], Play.Game.background.GetComponent<MeshRenderer>().material.color);
		Assert.Equal(0, Play.Angles(Play.Game.mazes[0]).x);
	}

	[Fact]
	public void SettingsSaveALevelAndReload() {
		Play.Load(3);
		Play.Click("SettingsOptionButton");
		Assert.False(Play.UI.settings1.activeSelf);
		Assert.True(Play.UI.settings2.activeSelf);
		Play.Click("SettingsButton");
		Assert.True(Play.UI.settingsMenu.activeSelf);
		var levelInput = Play.UI.saveSettingsButton.levelInput.GetComponent<InputField>();
		Assert.Equal("3", levelInput.text);

		// A drag while the settings menu is open leaves the maze unturned and the start menu up.
		Play.Drag(540, 1460, 1040, 960);
		Assert.Equal(0, Play.Angles(Play.Game.mazes[0]).z);
		Assert.True(Play.UI.startMenu.activeSelf);

		levelInput.text = "7";
		Play.Click("SaveSettingsButton");
		Assert.Equal(7, Play.Level.GetLevel());
		Assert.False(Play.UI.settingsMenu.activeSelf);
	}

	[Theory]
	[InlineData("0", false)]
	[InlineData("1", true)]
	public void TheGdprButtonShowsWhereTheRulesApply(string applies, bool shown) {
		// The stub reads this variable and treats only "0" as the rules not applying; it is reset
		// to null so the tests after this one default to applying.
		Environment.SetEnvironmentVariable("VOODOO_GDPR_APPLIES", applies);
		try {
			Play.Load(1);
			Play.Click("SettingsOptionButton");
		} finally {
			Environment.SetEnvironmentVariable("VOODOO_GDPR_APPLIES", null);
		}
		Assert.Equal(shown, UnityEngine.Object.FindObjectsOfType<GDPROpenButton>().Any());
	}

	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(6)]
	[InlineData(1, "Square level 3, easier")]
	public void EveryShapeOfMazeKeepsAWayOut(int level, string cohort = null) {
		// A null cohort unsets the variable, so the stub's cohort comes back empty.
		Environment.SetEnvironmentVariable("VOODOO_COHORT", cohort);
		try {
			Play.Load(level);
		} finally {
			Environment.SetEnvironmentVariable("VOODOO_COHORT", null);
		}
		Assert.All(Play.Game.mazes, maze => {
			Assert.NotEmpty(Play.Walls(maze));
			// Each maze must have walls, and the flood from its centre must get past them.
			Assert.True(Flood.ReachesOutside(Play.Walls(maze)));
		});
	}
}
