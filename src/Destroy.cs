/*
 * Removes its game object ten seconds after the component starts.
 */
using UnityEngine;
using System;

[Serializable]
public class Destroy : MonoBehaviour
{
	public virtual void  Start (){
		Destroy(gameObject, 10);
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  Main (){
	}
}
