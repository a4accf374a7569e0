/*
 * Checks the rules the jobs rest on: which touches steer, the angle across the seam, level input
 * out of range, pool limits, when the perfect bonus is withheld, maze generation counts and
 * termination, merged score popups and the swing timing of the light and the touch icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests {
	[Fact]
	public void ATouchThatStartsOnAButtonNeverSteers() {
		Play.Load(1);
		// Both points lie on SettingsOptionButton, 200 × 140 at (-420, 860) from the centre.
		Play.Drag(60, 1800, 180, 1840);
		Assert.Equal(0, Play.Angles(Play.Game.mazes[0]).z);
		Assert.True(Play.UI.startMenu.activeSelf);
	}

	[Fact]
	public void AFingerHeldIntoTheStartMenuSteersOnlyAfterItLifts() {
		Play.Load(1);
		// The finger goes down while the finish menu shows and is still held through the continue
		// click, so that drag must not steer; a fresh touch after lifting must steer.
		Play.Until(() => Play.Game.continueButton.activeInHierarchy);
		Engine.finger = new Vector2(540, 1460);
		Play.Frames(1);
		Play.Click("ContinueButton");
		Play.Drag(1040, 960);
		Assert.Equal(0, Play.Angles(Play.Game.mazes[0]).z);

		Play.Drag(540, 1460, 1040, 960);
		Assert.NotEqual(0, Play.Angles(Play.Game.mazes[0]).z);
	}

	[Fact]
	public void CrossingTheSeamBelowTheCentreIsASmallStep() {
		Play.Load(1);
		// Relative to the centre the finger moves from (-10, -560) to (10, -560), about 2 degrees
		// around. By the drag test's formula that is roughly 2.05 × (1 + 3 × 560 / 960) ≈ 5.6
		// degrees, not a near full turn.
		Play.Drag(530, 400, 550, 400);
		Assert.InRange(Play.Angles(Play.Game.mazes[0]).z, 0.1f, 10);
	}

	[Theory]
	[InlineData("abc")]
	[InlineData("0")]
	[InlineData("100001")]
	public void SettingsSaveLevelOneForTextOutOfRange(string text) {
		Play.Load(4);
		Play.Click("SettingsOptionButton");
		Play.Click("SettingsButton");
		Play.UI.saveSettingsButton.levelInput.GetComponent<InputField>().text = text;
		Play.Click("SaveSettingsButton");
		Assert.Equal(1, Play.Level.GetLevel());
	}

	[Fact]
	public void APoolGivesOutItsSizeAndTakesBackWhatCanGo() {
		Play.Load(1);
		var finishAnimationMgr = Play.Game.finishAnimationMgr;
		var pool = finishAnimationMgr.finishAnimationParts;
		// Init takes out all 200 parts, so one more request gets null.
		finishAnimationMgr.Init();
		Assert.Equal(200, pool.used.Count);
		Assert.Null(pool.GetPart());

		// Each part lives 2 s.
		Play.Frames(125);
		Assert.Empty(pool.used);
		Assert.NotNull(pool.GetPart());
	}

	[Fact]
	public void NoPerfectWhileABallIsAboveTheMazesBase() {
		Play.Load(1);
		Play.Until(() => !Play.Game.mazes[0].IsActive());
		Ball ball = Play.Balls()[0];
		// With its velocity cleared, the parked ball still leaves, but only after the maze has
		// turned away.
		ball.transform.position = new Vector3(30, 0, 0);
		ball.GetComponent<Rigidbody>().velocity = Vector3.zero;

		PassesWithoutPerfect();
	}

	[Fact]
	public void NoPerfectWhenTheLastBallLeavesLate() {
		Play.Load(1);
		Ball ball = Play.Balls()[0];
		// The ball is pinned at the origin for 3 seconds of game time, then set free.
		float release = Time.time + 3;
		Play.Until(() => {
			ball.transform.position = Vector3.zero;
			ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
			return Time.time > release;
		});

		PassesWithoutPerfect();
	}

	static void PassesWithoutPerfect() {
		Play.Until(() => Play.Level.GetProgress() == 1);
		// 10 points from the balls alone, with no +100 and no perfect banner.
		Assert.Equal(10, Play.Level.GetScore());
		Assert.False(Play.UI.perfectContainer.activeSelf);
	}

	[Fact]
	public void ThePerfectBonusGrowsWithEachGroupOfFiveLevels() {
		Play.Load(6);
		Play.Until(() => Play.Level.GetProgress() == 1);
		// Expected bonus at level 6 is 6 × (100 + 5 × Maze.ballMult), and the score adds 15 balls
		// at 6 points each.
		Assert.Equal("+" + 6 * (100 + 5 * Maze.ballMult), Play.UI.perfectAddScoreOutput.text);
		Assert.Equal(15 * 6 + 6 * (100 + 5 * Maze.ballMult), Play.Level.GetScore());
	}

	[Fact]
	public void DeadEndsOpenASecondDoorInARoundMazeOfNineAnglesAndFourLayers() {
		List<BuildCommand> walls = new MazeGraph().GenerateBasic(3, 8, false, 10, true);
		var centre = walls.Where(w => w.type == 1 && w.radius == 5).ToList();
		// The ring at radius 5 keeps 7 of its 9 arcs of 40 degrees, so two doors open; adding 360
		// before the modulo handles arcs that cross 0 degrees.
		Assert.Equal(9 - 2, centre.Count);
		Assert.All(centre, arc => Assert.Equal(40, (arc.angle2 - arc.angle1 + 360) % 360, 3));
		Assert.Equal(new float[] { 5, 8, 11, 14, 17 }, walls.Where(w => w.type == 1).Select(w => w.radius).Distinct().OrderBy(r => r));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void CleaningRemovesWallsThatBlockNoRoute(int shape) {
		// Seed 1 with cleaning must give fewer walls than the same seed without it.
		Assert.True(Walls(shape, true, 1) < Walls(shape, false, 1));
	}

	[Fact]
	public void TheEasierAndHarderCohortsChangeTheRoutesLength() {
		// Every wall off the route stands, so a longer route leaves fewer walls.
		var walls = new Dictionary<string, int>();
		foreach (string cohort in new[] { "Square level 3, easier", "", "Square level 7, harder" }) {
			Environment.SetEnvironmentVariable("VOODOO_COHORT", cohort);
			// Summing over 20 seeds smooths out what a single random maze would show.
			walls[cohort] = Enumerable.Range(0, 20).Sum(seed => Walls(1, false, seed));
		}
		Environment.SetEnvironmentVariable("VOODOO_COHORT", null);
		Assert.True(walls["Square level 3, easier"] > walls[""]);
		Assert.True(walls[""] > walls["Square level 7, harder"]);
	}

	[Theory]
	[InlineData(0, 9, 18, 1000)]
	[InlineData(1, 7, 1, 6)]
	[InlineData(1, 8, 0, 6)]
	[InlineData(1, 7, 3, 60)]
	[InlineData(2, 7, 0, 80)]
	[InlineData(3, 7, 0, 80)]
	public void TheSearchForARouteEndsWhereTheCentreOrTheTargetCannotBeMet(int shape, int size, int other, int minDist) {
		// The round maze takes layers and angles, the square a size and its centre's size.
		var search = Task.Run(() => {
			var graph = new MazeGraph();
			switch (shape) {
				case 0: return graph.GenerateBasic(size, other, false, minDist, true);
				case 1: return graph.GenerateSquare(size, other, false, minDist, false);
				case 2: return graph.GenerateTriangle(size, false, minDist, false);
				default: return graph.GenerateHexa(size, false, minDist, false);
			}
		});
		// Wait returns false if generation has not returned within ten seconds, which fails the
		// test instead of hanging it.
		Assert.True(search.Wait(TimeSpan.FromSeconds(10)));
	}

	static int Walls(int shape, bool clean, int seed) {
		// Seeding makes each generation repeatable, so cleaned and uncleaned mazes from the same
		// seed can be compared.
		UnityEngine.Random.InitState(seed);
		var graph = new MazeGraph();
		switch (shape) {
			case 0: return graph.GenerateBasic(4, 10, clean, 10, false).Count;
			case 1: return graph.GenerateSquare(9, 3, clean, 12, false).Count;
			case 2: return graph.GenerateTriangle(8, clean, 10, false).Count;
			default: return graph.GenerateHexa(8, clean, 10, false).Count;
		}
	}

	[Fact]
	public void BallsLeavingTogetherPopUpAsOneSum() {
		Play.Load(1);
		// Balls moved below the maze together on one frame must give a single +10 popup.
		Play.Balls().ForEach(ball => ball.transform.position = new Vector3(0, -30, 0));
		Play.Frames(3);
		var popup = Assert.Single(Play.Game.scoreIncrementDisplayMgr.scoreIncrementPool.used);
		Assert.Equal("+10", popup.GetComponent<Text>().text);
		Assert.Equal(10, Play.Level.GetScore());
	}

	[Fact]
	public void TheLightAndTheTouchIconSwing() {
		Play.Load(1);
		var light = UnityEngine.Object.FindObjectsOfType<BackgroundLight>().Single().transform;
		var icon = UnityEngine.Object.FindObjectsOfType<TouchIcon>().Single().transform;
		var lightAngles = new List<float>();
		var iconPositions = new List<Vector3>();
		for (int frame = 1; frame <= 12 * 60; ++frame) {
			lightAngles.Add(light.rotation.eulerAngles.y);
			iconPositions.Add(icon.localPosition);
			Engine.RunFrame();
		}
		// Over 720 frames, or 12 s, the light rests at -30 for its first 30 frames, reaches 30 at
		// 6 s and is back at -30, never beyond ±30; the icon sits near (500, -500) after 1 s and
		// (200, -700) after 2 s.
		Assert.All(lightAngles.Take(30), angle => Assert.Equal(-30, angle));
		Assert.Equal(30, lightAngles[6 * 60]);
		Assert.Equal(-30, lightAngles.Last());
		Assert.InRange(lightAngles.Min(), -30, -30);
		Assert.InRange(lightAngles.Max(), 30, 30);
		Assert.Equal(500, iconPositions[59].x, 0);
		Assert.Equal(-500, iconPositions[59].y, 0);
		Assert.Equal(200, iconPositions[119].x, 0);
		Assert.Equal(-700, iconPositions[119].y, 0);
	}
}
