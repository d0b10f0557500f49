/*
 * Tracks a paused flag that Escape or Menu toggles and an on-screen icon sets. OnGUI turns the
 * flag into Time.timeScale 0 or 1 and draws the pause box with End Game and Continue buttons.
 */
using UnityEngine;
using System;

[Serializable]
public class Pause : MonoBehaviour
{
	private bool paused;
	private Vector3 scale;
	public Texture2D pauseIcon;
	public GUIStyle pausedStyle;
	public GUIStyle iconStyle;
	public float orgheight = 480f;
	public float orgwidth = 854f;
	public int er;
	public int eu;
	public int ew;
	public int eh;
	public int pr;
	public int pu;
	public int ph;
	public int pw;
	public int cr;
	public int cu;
	public int cw;
	public int ch;
	
	public virtual void  Update (){
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu)) paused = !paused;
	}
	
	public virtual void  OnGUI (){
		// Maps the 854 by 480 layout to the screen; a 1708-pixel-wide screen gives an x scale of
		// 2.
		scale.x = Screen.width / orgwidth;
		scale.y = Screen.height / orgheight;
		scale.z = 1;
		Matrix4x4 savedMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		if (GUI.Button(new Rect(726, -20, 128, 128), pauseIcon, iconStyle)) paused = true;
		if (paused) {
			// The stickman controllers only move while timeScale is at least 1, so this freezes
			// the run.
			Time.timeScale = 0;
			GUI.Box(new Rect(pr, pu, pw, ph), "Paused", pausedStyle);
			if (GUI.Button(new Rect(er, eu, ew, eh), "End Game")) Application.Quit();
			if (GUI.Button(new Rect(cr, cu, cw, ch), "Continue")) paused = false;
			GUI.matrix = savedMatrix;
		} else Time.timeScale = 1f;
	}
	
	public virtual void  Main (){
	}
}
