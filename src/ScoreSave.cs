/*
 * Stores the given score and writes it to PlayerPrefs as the new best when none is saved or it
 * beats the saved one. From that first call on, every OnGUI draws both numbers, scaling the 854 by
 * 480 layout to the screen.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

/// <summary>
/// Carries the run's score into the game-over scene and keeps the best score under "highscore".
/// </summary>
[Serializable]
public class ScoreSave : MonoBehaviour
{
	public float orgheight = 480f;
	public float orgwidth = 854f;
	private Vector3 scale;
	public GUIStyle scoreStyle;
	private bool hasScore;
	private int score;
	private int highscore;
	
	public virtual void  highNscore (int score){
		this.score = score;
		if (!PlayerPrefs.HasKey("highscore") || score > PlayerPrefs.GetInt("highscore")) PlayerPrefs.SetInt("highscore", score);
		highscore = PlayerPrefs.GetInt("highscore");
		hasScore = true;
	}
	
	public virtual void  OnGUI (){
		if (!hasScore) return;
		scale.x = Screen.width / orgwidth;
		scale.y = Screen.height / orgheight;
		scale.z = 1;
		Matrix4x4 savedMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		GUI.Label(new Rect(327, 180, 200, 60), RuntimeServices.op_Addition("Score:", score), scoreStyle);
		GUI.Label(new Rect(327, 250, 200, 60), RuntimeServices.op_Addition("Highscore:", highscore), scoreStyle);
		// Restoring the matrix keeps later OnGUI code from drawing at this scale.
		GUI.matrix = savedMatrix;
	}
}
