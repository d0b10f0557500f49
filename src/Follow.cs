/*
 * Each frame sets this object's x and y to the follow target's x and y plus the xdif and ydif
 * offsets, leaving z unchanged, so the object trails the target.
 */
using UnityEngine;
using System;

[Serializable]
public class Follow : MonoBehaviour
{
	public Transform follow;
	public float xdif;
	public float ydif;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		Vector3 xPosition = transform.position;
		xPosition.x = follow.position.x + xdif;
		transform.position = xPosition;
		Vector3 yPosition = transform.position;
		yPosition.y = follow.position.y + ydif;
		transform.position = yPosition;
	}
	
	public virtual void  Main (){
	}
}
