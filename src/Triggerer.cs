/*
 * Destroys its object after 20 seconds; entering the trigger named ObstaclesTrigger makes its body
 * kinematic about half the time.
 */
using UnityEngine;
using System;

[Serializable]
public class Triggerer : MonoBehaviour
{
	public virtual void  Start (){
		Destroy(gameObject, 20);
	}
	
	public virtual void  OnTriggerEnter2D (Collider2D triggerer){
		if (triggerer.transform.name == "ObstaclesTrigger" && !(UnityEngine.Random.Range(0, 2f) <= 1)) rigidbody2D.isKinematic = true;
	}
	
	public virtual void  Main (){
	}
}
