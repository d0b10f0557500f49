/*
 * Runs one player of a split-screen runner: it moves right each frame, swipes in its own screen
 * half make it jump or crouch, and two ground tiles leapfrog ahead of it. Update, Down and
 * OnCollisionEnter2D share allow and allowJump, so a move needs a ground contact since the last
 * jump and no crouch in progress. Hitting an obstacle saves the score and loads scene 1.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using System.Collections;

[Serializable]
public class DoubleStickmanController : MonoBehaviour
{
	/// <summary>
	/// Values other than 0 or 1 match neither screen half, so that player never tracks a finger.
	/// </summary>
	public int viewportrect;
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
	private bool touchValid;
	private bool hasStarted;
	private bool hasMadeGround;
	private Vector2 fp;
	private Vector2 lp;
	private int finger = -1;
	private bool allow = true;
	/// <summary>
	/// Counts ground contacts since the last jump; a jump resets it to 0.
	/// </summary>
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
		if (GoogleAnalytics.instance) 
			GoogleAnalytics.instance.LogScreen("Started playing");
	}
	
	public virtual void  OnCollisionEnter2D (Collision2D hit){
		if (hit.transform.tag == "Ground") {
			allowJump++;
			Debug.Log(allowJump);
		}
		if (hit.transform.tag == "Obstacle") {
			ScoreSaver.highNscore(points);
			if (GoogleAnalytics.instance) 
				GoogleAnalytics.instance.LogScreen("Game Over");
			Application.LoadLevel(1);
		}
	}
	
	public virtual void  Update (){
		// Movement and input run only after the start touch and while timeScale is 1; the else
		// branch is where hasStarted gets set.
		if (hasStarted && !(Time.timeScale < 1f)) {
			transform.position = transform.position + (Vector3.right * moveSpeed * Time.deltaTime);
			int i = 0;
			Touch[] touches = Input.touches;
			for (; i < touches.Length; i++) {
				// Each player keeps the start point and finger of a touch that begins in its own
				// half (the upper half when viewportrect is 0, the lower half when it is 1) and
				// lets go of the finger when it begins anew.
				if (touches[i].phase == TouchPhase.Began && touches[i].fingerId == finger) finger = -1;
				if (touches[i].phase == TouchPhase.Began && (viewportrect == 0 && touches[i].position.y > Screen.height / 2 || viewportrect == 1 && !(touches[i].position.y >= Screen.height / 2))) {
					fp = touches[i].position;
					lp = touches[i].position;
					finger = touches[i].fingerId;
				}
				// Only that finger's swipes count.
				if (touches[i].phase == TouchPhase.Moved && touches[i].fingerId == finger) if (viewportrect == 0 && fp.y > Screen.height / 2 || viewportrect == 1 && !(fp.y >= Screen.height / 2)) {
					Debug.Log(RuntimeServices.op_Addition("Move in VPR", viewportrect));
					lp = touches[i].position;
					// Screen y grows upward, so fp.y 300 and lp.y 350 give -50, a swipe of more
					// than 40 pixels up, which jumps.
					if (!(fp.y - lp.y >= -40) && allow && allowJump != 0) {
						rigidbody2D.AddForce(Vector3.up * forcePower);
						allowJump = 0;
					}
					// A swipe of more than 40 pixels down crouches instead.
					if (!(fp.y - lp.y <= 40) && allow && allowJump != 0) StartCoroutine(Down());
					touchValid = false;
				}
			}
			points = Mathf.FloorToInt(transform.position.x);
			// When x mod 100 is 81 to 99, the older tile moves 200 units ahead and the references
			// swap, so the next move takes the other tile.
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
			// The flag clears only 22 units past the move, e.g. beyond x 203 for a move at 181,
			// which is outside the 81 to 99 window, so each window moves ground once.
			if (!(transform.position.x - 22 <= saveposition.x) && hasMadeGround) hasMadeGround = false;
		} else if (!RuntimeServices.EqualityOperator(Input.touches, new object[0])) hasStarted = true;
	}
	
	public virtual IEnumerator Down (){
		allow = false;
		Vector3 shrunkScale = transform.localScale;
		shrunkScale.y *= 0.5f;
		transform.localScale = shrunkScale;
		// Crouch time shrinks as speed grows: moveSpeed 10 gives 0.5 s and 20 gives 0.25 s, so the
		// crouch covers about 5 units.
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
				// Speed grows only while it is at most stopmovespeed, so it can end one above it;
				// level rises with it.
				if (!(moveSpeed > stopmovespeed)) {
					moveSpeed += 1;
					level++;
					if (GoogleAnalytics.instance) 
						GoogleAnalytics.instance.LogScreen(RuntimeServices.op_Addition("Playing: Level ", level));
				}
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
