/*
 * On start, asks Unity to keep this object across scene loads.
 */
using UnityEngine;
using System;

[Serializable]
public class Dontdestroy : MonoBehaviour
{
	public virtual void  Start (){
		DontDestroyOnLoad(this);
	}
	
	public virtual void  Main (){
	}
}
