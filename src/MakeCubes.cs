/*
 * While the player's run has started, spawns Cube copies at this object's position, spaced more
 * than 15 units apart in x.
 */
using UnityEngine;
using System;

[Serializable]
public class MakeCubes : MonoBehaviour
{
	public GameObject Cube;
	private float moved;
	public StickmanController playerController;
	
	public virtual void  Start (){
		playerController = (StickmanController)GameObject.FindWithTag("Player").GetComponent("StickmanController");
	}
	
	public virtual void  Update (){
		// Random.Range(1f, 2f) above 1.9 gives roughly a one-in-ten chance per eligible frame.
		if (playerController.hasStarted) if (!(Mathf.Floor(transform.position.x - 15) <= moved) && !(UnityEngine.Random.Range(1f, 2f) <= 1.9f)) {
			Instantiate(Cube, transform.position, Quaternion.identity);
			moved = transform.position.x;
		}
	}
	
	public virtual void  Main (){
	}
}
