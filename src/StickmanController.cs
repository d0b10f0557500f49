/*
 * Single-player version of the runner, driven by the first touch only, with 60-pixel swipe
 * thresholds. It moves right while started and unpaused, jumps or crouches on swipes, and
 * leapfrogs the two ground tiles. On hitting an obstacle it saves the score, counts the play in
 * PlayerPrefs, vibrates and loads scene 1. Its public hasStarted gates cube spawning in MakeCubes.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using System.Collections;

[Serializable]
public class StickmanController : MonoBehaviour
{
	public float moveSpeed;
	public int forcePower;
	public int levelSeconds;
	public Transform ground;
	public int stopmovespeed;
	public GameObject oldground;
	public GameObject newground;
	private GameObject movedGround;
	public float orgheight = 480f;
	public float orgwidth = 854f;
	private Vector3 scale;
	public int hsr;
	public int hsu;
	public int sr;
	public int su;
	public GUIStyle pointStyle;
	private bool touchValid = true;
	public bool hasStarted;
	private bool hasMadeGround;
	private Vector2 fp;
	private Vector2 lp;
	private bool allow = true;
	private int allowJump;
	private bool isDown;
	private bool jumps;
	private bool didJump;
	private Vector3 saveposition = new Vector3(80, 0, 0);
	private int points;
	private int level = 1;
	public ScoreSave ScoreSaver;
	public GoogleAnalytics Analyser;
	
	public virtual void  Start (){
		ScoreSaver = (ScoreSave)GameObject.Find("ScoreSaver").GetComponent(typeof(ScoreSave));
		StartCoroutine(fasterfaster());
		GoogleAnalytics.instance.LogScreen("Started playing");
	}
	
	public virtual void  OnCollisionEnter2D (Collision2D hit){
		if (hit.transform.tag == "Ground") allowJump++;
		if (hit.transform.tag == "Obstacle") {
			ScoreSaver.highNscore(points);
			GoogleAnalytics.instance.LogScreen("Game Over");
			if (!PlayerPrefs.HasKey("ptimes")) PlayerPrefs.SetInt("ptimes", 0);
			// The play counter under ptimes becomes 1 after the first game over and grows by one
			// each time.
			PlayerPrefs.SetInt("ptimes", PlayerPrefs.GetInt("ptimes") + 1);
			Handheld.Vibrate();
			Application.LoadLevel(1);
		}
	}
	
	public virtual void  Update (){
		Touch touch = default(Touch);
		if (hasStarted && !(Time.timeScale < 1f)) {
			transform.position = transform.position + (Vector3.right * moveSpeed * Time.deltaTime);
			// Only the first touch is read; otherwise touch keeps its default value for the frame.
			if (Input.touchCount != 0) touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began) fp = touch.position;
			lp = touch.position;
		}
		// touch is only read inside the block above, so before start or while paused its phase is
		// the default, not Moved, and swipes are ignored.
		if (touch.phase == TouchPhase.Moved) {
			lp = touch.position;
			// fp.y 200 and lp.y 270 give -70, a swipe of over 60 pixels up: the body gets an
			// upward force plus a 0.05-unit lift.
			if (!(fp.y - lp.y >= -60) && allow && allowJump != 0) {
				rigidbody2D.AddForce(Vector3.up * forcePower);
				Vector3 liftedPosition = transform.position;
				liftedPosition.y += 0.05f;
				transform.position = liftedPosition;
				allowJump = 0;
			}
			if (!(fp.y - lp.y <= 60) && allow && allowJump != 0) StartCoroutine(Down());
		}
		points = Mathf.FloorToInt(transform.position.x);
		// Same tile leapfrog as the split-screen controller: at x mod 100 of 81 to 99 the older
		// tile moves 200 ahead.
		if (Mathf.FloorToInt(transform.position.x) % 100 > 80 && !hasMadeGround) {
			Vector3 groundPosition = oldground.transform.position;
			groundPosition.x += 200;
			oldground.transform.position = groundPosition;
			movedGround = oldground;
			oldground = newground;
			newground = movedGround;
			hasMadeGround = true;
			saveposition = transform.position;
		}
		// hasStarted is set only on frames where this line is not clearing the ground flag.
		if (!(transform.position.x - 22 <= saveposition.x) && hasMadeGround) hasMadeGround = false; else if (!RuntimeServices.EqualityOperator(Input.touches, new object[0])) hasStarted = true;
	}
	
	public virtual IEnumerator Down (){
		allow = false;
		Vector3 shrunkScale = transform.localScale;
		shrunkScale.y *= 0.5f;
		transform.localScale = shrunkScale;
		// moveSpeed 10 gives a 0.5 s crouch and 20 gives 0.25 s, so the crouch spans about 5
		// units.
		yield return new WaitForSeconds(0.5f * (10 / moveSpeed));
		allow = true;
		Vector3 restoredScale = transform.localScale;
		restoredScale.y *= 2;
		transform.localScale = restoredScale;
	}
	
	public virtual IEnumerator fasterfaster (){
		while (true) {
			if (hasStarted) {
				yield return new WaitForSeconds(levelSeconds);
				// Level and its analytics log rise every period, even after speed stops growing
				// past stopmovespeed.
				if (!(moveSpeed > stopmovespeed)) moveSpeed += 1;
				level++;
				GoogleAnalytics.instance.LogScreen(RuntimeServices.op_Addition("Playing: Level ", level));
			}
			yield return null;
		}
	}
	
	public virtual void  OnGUI (){
		scale.x = Screen.width / orgwidth;
		scale.y = Screen.height / orgheight;
		scale.z = 1;
		Matrix4x4 savedMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		if (!hasStarted) GUI.Label(new Rect(277, 200, 200, 100), "Touch to start", pointStyle);
		GUI.Label(new Rect(327 + hsr, 240 + hsu, 200, 100), RuntimeServices.op_Addition("Level:", level), pointStyle);
		GUI.Label(new Rect(327 + sr, 240 + su, 200, 100), RuntimeServices.op_Addition("Score:", points), pointStyle);
		GUI.matrix = savedMatrix;
	}
	
	public virtual void  Main (){
	}
}
