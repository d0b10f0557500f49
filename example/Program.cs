// The start: does the host's part for the scripts in src/. It builds the scenes in code, feeds typed input and runs frames.
using System;
using UnityEngine;

public static class Program {
	/// <summary>
	/// The finger that the typed commands hold down, carried between frames; it is null while no
	/// finger is down.
	/// </summary>
	static Touch? touch;

	public static void Main (string[] args){
		// Passing two as the first argument builds the two-player scene instead of the single run.
		Start(args.Length > 0 && args[0] == "two");
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Start (bool two){
		// LoadLevel looks up these builders by number, so both must be registered before the first
		// LoadLevel call.
		Application.scenes[0] = two ? TwoPlayers : Run;
		Application.scenes[1] = () => new GameObject("Restart").AddComponent<Restart>();
		Application.LoadLevel(0);
	}

	/// <summary>
	/// The frame loop's overlap test treats position as the centre and localScale as the full size,
	/// so Box("Ground", 0, -0.5f, 100, 1) spans x -50 to 50 with its top at y 0.
	/// </summary>
	static GameObject Box (string name, float x, float y, float w, float h, string tag = "Untagged"){
		var o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, 0);
		o.transform.localScale = new Vector3(w, h, 1);
		o.AddComponent<Collider2D>();
		return o;
	}

	static GameObject Follow (GameObject o, GameObject target, float xdif, float ydif){
		var f = o.AddComponent<Follow>();
		f.follow = target.transform;
		f.xdif = xdif;
		f.ydif = ydif;
		return o;
	}

	static void Common (){
		var saver = new GameObject("ScoreSaver");
		saver.AddComponent<ScoreSave>();
		saver.AddComponent<Dontdestroy>();
		new GameObject("Analytics").AddComponent<GoogleAnalytics>();
		var pause = new GameObject("Pause").AddComponent<Pause>();
		// GUI.Button with a texture draws and reports the texture's name, so show lists this
		// button as pause icon.
		pause.pauseIcon = new Texture2D { name = "pause icon" };
		(pause.pr, pause.pu, pause.pw, pause.ph) = (277, 90, 300, 300);
		(pause.er, pause.eu, pause.ew, pause.eh) = (327, 160, 200, 60);
		(pause.cr, pause.cu, pause.cw, pause.ch) = (327, 260, 200, 60);
	}

	static void Run (){
		Common();
		// A height of 2 centred at y 1 puts the player's bottom on the ground's top at y 0.
		var player = Box("Player", 0, 1, 1, 2, "Player");
		player.AddComponent<Rigidbody2D>();
		var c = player.AddComponent<StickmanController>();
		(c.moveSpeed, c.forcePower, c.levelSeconds, c.stopmovespeed) = (10, 400, 10, 20);
		(c.hsr, c.hsu, c.sr, c.su) = (-300, -230, -300, -200);
		c.oldground = Box("Ground", 0, -0.5f, 100, 1, "Ground");
		// Centres 0 and 100 with a width of 100 make the two grounds meet at x 50.
		c.newground = Box("Ground", 100, -0.5f, 100, 1, "Ground");
		Follow(new GameObject("Camera"), player, 5, 0);
		var cube = Box("Cube", 0, 0, 1, 1, "Obstacle");
		// Once it is out of Engine.objects, the frame loop never updates, moves or collides the
		// cube and GameObject.Find cannot see it; it serves only as the object handed to MakeCubes
		// as Cube.
		Engine.objects.Remove(cube);
		cube.AddComponent<Rigidbody2D>();
		cube.AddComponent<Triggerer>();
		Follow(new GameObject("Spawner"), player, 40, 8).AddComponent<MakeCubes>().Cube = cube;
		Follow(Box("ObstaclesTrigger", 0, 1.5f, 200, 0.6f), player, 0, 0.5f).GetComponent<Collider2D>().isTrigger = true;
		var background = new GameObject("Background");
		background.AddComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
		background.AddComponent<ColorChange>();
		new GameObject("Hint").AddComponent<Destroy>();
	}

	static void TwoPlayers (){
		Common();
		for (int i = 0; i < 2; i++) {
			// Player0 runs on a lane at y 20 and Player1 on a lane at y 0, so their boxes never
			// overlap.
			float y = 20 * (1 - i);
			var player = Box("Player" + i, 0, y + 1, 1, 2, "Player");
			player.AddComponent<Rigidbody2D>();
			var c = player.AddComponent<DoubleStickmanController>();
			(c.viewportrect, c.moveSpeed, c.forcePower, c.levelSeconds, c.stopmovespeed) = (i, 10, 400, 10, 20);
			(c.hsr, c.hsu, c.sr, c.su) = (-300, i * 240 - 230, -300, i * 240 - 200);
			c.oldground = Box("Ground", 0, y - 0.5f, 100, 1, "Ground");
			c.newground = Box("Ground", 100, y - 0.5f, 100, 1, "Ground");
			Box("Cube", 40, y + 0.5f, 1, 1, "Obstacle");
			Box("Cube", 70, y + 0.5f, 1, 1, "Obstacle");
		}
	}

	public static void Command (string line){
		// Runs of spaces give no empty words, so "touch  10   20" still has three.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float a = 0, b = 0;
		// xy is true only for exactly three words whose last two parse as floats, and a and b then
		// hold those numbers.
		bool xy = w.Length == 3 && float.TryParse(w[1], out a) && float.TryParse(w[2], out b);
		// touch starts a touch in the default Began phase, while move and up change only a touch
		// that is already down; run SECONDS rounds to 60 frames a second, so run 0.02 is one frame
		// and run 0.5 is thirty.
		if (xy && w[0] == "touch") touch = new Touch { position = new Vector2(a, b) };
		else if (xy && w[0] == "move" && touch != null) touch = new Touch { position = new Vector2(a, b), phase = TouchPhase.Moved };
		else if (w.Length == 1 && w[0] == "up" && touch != null) touch = new Touch { position = touch.Value.position, phase = TouchPhase.Ended };
		else if (w.Length == 2 && w[0] == "key" && Enum.TryParse(w[1], out KeyCode key)) Input.keys.Add(key);
		else if (xy && w[0] == "click") Input.click = new Vector2(a, b);
		else if (w.Length == 2 && w[0] == "run" && float.TryParse(w[1], out a)) Frames((int)Math.Round(a * 60));
		else if (w.Length == 1 && w[0] == "show") Show();
		else Console.WriteLine("usage: touch X Y | move X Y | up | key Escape|Menu | click X Y | run SECONDS | show");
	}

	static void Frames (int count){
		for (int i = 0; i < count && !Application.hasQuit; i++) {
			Input.touches = touch == null ? new Touch[0] : new[] { touch.Value };
			Engine.Frame(1 / 60f);
			var t = touch.GetValueOrDefault();
			// A touch keeps the phase its command gave it for one frame and then turns Stationary,
			// so Began or Moved is seen once; an Ended touch is dropped, and keys and clicks also
			// last a single frame.
			touch = touch == null || t.phase == TouchPhase.Ended ? null : new Touch { position = t.position, phase = TouchPhase.Stationary };
			Input.keys.Clear();
			Input.click = null;
		}
	}

	static void Show (){
		// GUI.drawn holds only what the OnGUI calls of the last frame drew.
		foreach (var (text, r) in GUI.drawn) Console.WriteLine($"\"{text}\" at ({r.x}, {r.y}) size {r.width} x {r.height}");
		foreach (var o in Engine.objects) {
			Vector3 p = o.transform.position, s = o.transform.localScale;
			var sprite = o.GetComponent<SpriteRenderer>();
			var body = o.GetComponent<Rigidbody2D>();
			Console.WriteLine($"{o.name} at ({p.x:0.##}, {p.y:0.##}) scale ({s.x:0.##}, {s.y:0.##})"
				+ (sprite ? $" colour ({sprite.color.r:0.##}, {sprite.color.g:0.##}, {sprite.color.b:0.##}, {sprite.color.a:0.##})" : "")
				+ (body && body.isKinematic ? " kinematic" : ""));
		}
	}
}
