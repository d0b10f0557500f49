/*
 * Draws a centered Restart button that destroys the ScoreSaver object and reloads scene 0.
 */
using UnityEngine;
using System;

[Serializable]
public class Restart : MonoBehaviour
{
	public virtual void  OnGUI (){
		if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 100, 200, 100), "Restart")) {
			Destroy(GameObject.Find("ScoreSaver"));
			Application.LoadLevel(0);
		}
	}
	
	public virtual void  Main (){
	}
}
