using UnityEngine;
using System;

[Serializable]
public class Follow : MonoBehaviour
{
	/// <summary>
	/// Copies the target's x and y plus fixed offsets every frame; z is left unchanged.
	/// </summary>
	public Transform follow;
	public float xdif;
	public float ydif;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		float newX = follow.position.x + xdif;
		Vector3 xPosition = transform.position;
		xPosition.x = newX;
		transform.position = xPosition;
		float newY = follow.position.y + ydif;
		Vector3 yPosition = transform.position;
		yPosition.y = newY;
		transform.position = yPosition;
	}
	
	public virtual void  Main (){
	}
}
