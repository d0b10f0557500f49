/*
 * Tests play the game through Program.Start and Program.Command, the same typed commands a user
 * gives, and check the results in GUI.drawn, Engine.objects and PlayerPrefs. Engine, Input,
 * PlayerPrefs, Time and Program's held touch are all static, so parallel runs are turned off and
 * each test first calls Begin to reset them. Timings follow from 60 frames a second: run 0.5 is 30
 * frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game as the start does: its scene builders, typed commands and frames.
public class GameTests {
	static void Do (params string[] lines){
		foreach (var line in lines) Program.Command(line);
	}

	// A new game; without cubes the spawner is taken away so that a long run stays clear.
	static Transform Begin (bool two = false, bool cubes = false){
		// Destroying every object and then releasing any touch for one frame clears what an
		// earlier test left; with no touch held, up just prints the usage line.
		foreach (var o in Engine.objects.ToList()) UnityEngine.Object.Destroy(o);
		Do("up", "run 0.02");
		// An earlier test may have left the game paused with timeScale 0.
		Time.timeScale = 1;
		Application.hasQuit = false;
		Program.Start(two);
		if (!cubes && !two) UnityEngine.Object.Destroy(GameObject.Find("Spawner"));
		return GameObject.Find(two ? "Player0" : "Player").transform;
	}

	static StickmanController Controller => GameObject.Find("Player").GetComponent<StickmanController>();

	static bool Drawn (string text) => GUI.drawn.Exists(d => d.text == text);

	[Fact]
	public void TouchStartsTheRun (){
		var player = Begin();
		Do("run 0.5");
		Assert.True(Drawn("Touch to start"));
		Assert.Equal(0, player.position.x);
		Do("touch 400 100", "run 1");
		Assert.False(Drawn("Touch to start"));
		// One second at moveSpeed 10 should carry the player about 10 units.
		Assert.InRange(player.position.x, 9.5f, 10);
		Assert.True(Drawn("Score:9") && Drawn("Level:1"));
	}

	[Fact]
	public void SwipeUpJumpsOnceALanding (){
		var player = Begin();
		var body = player.gameObject.GetComponent<Rigidbody2D>();
		// The asserts require that a 50-pixel drag upward leaves the player on the ground at y 1,
		// while a 100-pixel drag lifts it above 1.3.
		Do("touch 400 100", "run 0.5", "up", "run 0.1", "touch 400 100", "run 0.1", "move 400 150", "run 0.1");
		Assert.Equal(1, player.position.y);
		Do("move 400 200", "run 0.1");
		Assert.True(player.position.y > 1.3f);
		float rising = body.velocity.y;
		Do("move 400 300", "run 0.1");
		// A further drag in the air must not raise the upward speed again; only after landing does
		// a new swipe lift the player.
		Assert.True(body.velocity.y < rising);
		Do("up", "run 2", "touch 400 100", "run 0.1", "move 400 200", "run 0.1");
		Assert.True(player.position.y > 1.3f);
	}

	[Fact]
	public void SwipeDownDucksForAWhileThatShrinksWithSpeed (){
		var player = Begin();
		Controller.moveSpeed = 20;
		Do("touch 400 100", "run 0.1", "up", "run 0.1", "touch 400 300", "run 0.1", "move 400 200", "run 0.1");
		Assert.Equal(1, player.localScale.y);
		Do("run 0.1");
		Assert.Equal(1, player.localScale.y);
		Do("run 0.1");
		Assert.Equal(2, player.localScale.y);
	}

	[Fact]
	public void SpeedAndLevelRiseEveryLevelSeconds (){
		Begin();
		var c = Controller;
		(c.levelSeconds, c.stopmovespeed) = (1, 11);
		Do("touch 400 100", "run 0.9");
		Assert.Equal(10, c.moveSpeed);
		Do("run 0.2");
		Assert.Equal(11, c.moveSpeed);
		Assert.True(Drawn("Level:2"));
		Do("run 2");
		Assert.Equal(12, c.moveSpeed);
		Assert.True(Drawn("Level:4"));
	}

	[Fact]
	public void GroundBehindMovesAheadOnceAWindow (){
		var player = Begin();
		var c = Controller;
		GameObject first = c.oldground, second = c.newground;
		c.moveSpeed = 40;
		// At moveSpeed 40, 2.1 seconds carry the player about 84 units, far enough for the first
		// ground to jump from x 0 to 200.
		Do("touch 400 100", "run 2.1");
		Assert.InRange(player.position.x, 81, 90);
		Assert.Equal(200, first.transform.position.x);
		Do("run 0.3");
		Assert.Equal(200, first.transform.position.x);
		Assert.Equal(100, second.transform.position.x);
		Do("run 2.2");
		Assert.Equal(300, second.transform.position.x);
		Assert.Equal(1, player.position.y);
	}

	[Fact]
	public void CubesFallAheadStopInTheTriggerOrLandAndGoAfterTwentySeconds (){
		var player = Begin(cubes: true);
		Do("run 1");
		// The cube template sits outside Engine.objects, so Find sees only the copies that have
		// been spawned.
		Assert.Null(GameObject.Find("Cube"));
		Do("touch 400 100", "run 0.02");
		Controller.moveSpeed = 0;
		// Each run 0.02 is one frame, so this waits at most 600 frames, or 10 seconds, for the
		// first cube.
		for (int i = 0; i < 600 && !GameObject.Find("Cube"); i++) Do("run 0.02");
		var spawned = GameObject.Find("Cube");
		Assert.True(spawned.transform.position.x > 39);
		var prefab = GameObject.Find("Spawner").GetComponent<MakeCubes>().Cube;
		// Twenty copies start at y 6, 2 units apart from x 60 to 98; the test expects some to stop
		// in the trigger strip near y 2 as kinematic bodies and the rest to rest on the ground at
		// y 0.5.
		var cubes = Enumerable.Range(0, 20).Select(i => (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(60 + 2 * i, 6, 0), Quaternion.identity)).ToList();
		Do("run 2");
		var kinematic = cubes.Where(o => o.GetComponent<Rigidbody2D>().isKinematic).ToList();
		Assert.NotEmpty(kinematic);
		Assert.All(kinematic, o => Assert.InRange(o.transform.position.y, 1.7f, 2.3f));
		Assert.All(cubes.Except(kinematic), o => Assert.Equal(0.5f, o.transform.position.y));
		Assert.NotEmpty(cubes.Except(kinematic));
		Do("run 17.8");
		Assert.True(spawned);
		Do("run 0.3");
		// The spawned cube must outlive about 19.8 seconds and be gone about 0.3 seconds later.
		Assert.False(spawned);
	}

	[Fact]
	public void HittingAnObstacleShowsTheScoreOnGameOver (){
		Begin(cubes: true);
		PlayerPrefs.SetInt("highscore", 5);
		int games = PlayerPrefs.GetInt("ptimes");
		var saver = GameObject.Find("ScoreSaver");
		Do("touch 400 100", "run 8");
		Assert.Null(GameObject.Find("Player"));
		// The same ScoreSaver object must survive the load of the game-over scene.
		Assert.Same(saver, GameObject.Find("ScoreSaver"));
		Assert.Equal(games + 1, PlayerPrefs.GetInt("ptimes"));
		int score = PlayerPrefs.GetInt("highscore");
		Assert.InRange(score, 38, 60);
		Assert.True(Drawn("Score:" + score) && Drawn("Highscore:" + score) && Drawn("Restart"));
	}

	[Fact]
	public void RestartStartsANewRunWithANewScoreSaverAndKeepsTheHighScore (){
		Begin(cubes: true);
		Do("touch 400 100", "run 8", "up");
		var saver = GameObject.Find("ScoreSaver");
		PlayerPrefs.SetInt("highscore", 1000);
		// Clicks are compared with the rects as drawn on screen, so the point must fall inside the
		// Restart button.
		Do("click 427 390", "run 0.1");
		Assert.False(saver);
		Assert.NotNull(GameObject.Find("ScoreSaver"));
		Assert.True(Drawn("Touch to start"));
		Do("touch 400 100", "run 8");
		Assert.True(Drawn("Highscore:1000"));
		Assert.Contains(GUI.drawn, d => d.text.StartsWith("Score:") && int.Parse(d.text[6..]) is > 30 and < 1000);
	}

	[Fact]
	public void PauseStopsTheGameAndItsTimersUntilContinue (){
		var player = Begin();
		Do("touch 400 100", "run 0.1", "up", "run 0.1", "touch 400 300", "run 0.1", "move 400 200", "click 790 40", "run 0.02");
		float x = player.position.x;
		Do("run 2");
		// With timeScale 0, deltaTime is 0, so physics, movement and WaitForSeconds timers all
		// stand still.
		Assert.Equal(x, player.position.x);
		Assert.Equal(1, player.localScale.y);
		Assert.True(Drawn("Paused"));
		// 427, 290 lies inside the rect from Common's cr, cu, cw, ch: x 327 to 527, y 260 to 320;
		// later, 427, 190 falls in the er, eu rect, y 160 to 220.
		Do("click 427 290", "run 0.6");
		Assert.True(player.position.x > x);
		Assert.Equal(2, player.localScale.y);
		Do("key Escape", "run 0.1");
		Assert.True(Drawn("Paused"));
		Do("key Menu", "run 0.1");
		Assert.False(Drawn("Paused"));
		Do("key Menu", "run 0.1", "click 427 190", "run 0.02");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void EachPlayerTakesSwipesFromItsOwnHalf (){
		var upper = Begin(two: true);
		var lower = GameObject.Find("Player1").transform;
		// The asserts expect a drag from y 300 to 400 to move only Player0, and one from 100 to
		// 200 to move only Player1.
		Do("touch 400 100", "run 0.5", "up", "run 0.1", "touch 400 300", "run 0.1", "move 400 400", "run 0.1");
		Assert.True(upper.position.y > 21.3f);
		Assert.Equal(1, lower.position.y);
		Do("up", "run 2", "touch 400 100", "run 0.1", "move 400 200", "run 0.1");
		Assert.Equal(21, upper.position.y);
		Assert.True(lower.position.y > 1.3f);
		// In a new game both players swipe up at once, each in its own half.
		upper = Begin(two: true);
		lower = GameObject.Find("Player1").transform;
		Do("touch 400 100", "run 0.5", "up", "run 0.1");
		// Command holds one touch at most, so two fingers with different fingerIds are fed
		// straight into Input.touches for two frames.
		Input.touches = new[] { new Touch { position = new Vector2(400, 300) }, new Touch { position = new Vector2(400, 100), fingerId = 1 } };
		Engine.Frame(1 / 60f);
		Input.touches = new[] { new Touch { position = new Vector2(400, 400), phase = TouchPhase.Moved }, new Touch { position = new Vector2(400, 200), phase = TouchPhase.Moved, fingerId = 1 } };
		Engine.Frame(1 / 60f);
		Do("run 0.1");
		Assert.True(upper.position.y > 21.3f && lower.position.y > 1.3f);
	}

	[Fact]
	public void FollowColorChangeAndDestroy (){
		var player = Begin();
		Do("touch 400 300", "run 0.5");
		// Follow keeps the camera 5 units ahead of the player.
		Assert.Equal(player.position.x + 5, GameObject.Find("Camera").transform.position.x);
		Assert.Equal(player.position.y + 0.5f, GameObject.Find("ObstaclesTrigger").transform.position.y);
		var sprite = GameObject.Find("Background").GetComponent<SpriteRenderer>();
		// The background's blue channel is expected near 0.1 after half a second and held at 1
		// after six seconds.
		Assert.InRange(sprite.color.b, 0.09f, 0.11f);
		Do("run 5.5");
		Assert.Equal(1, sprite.color.b);
		Assert.InRange(sprite.color.r, 0.9f, 0.99f);
		Assert.True(GameObject.Find("Hint"));
		Do("run 4.1");
		Assert.Null(GameObject.Find("Hint"));
	}
}
