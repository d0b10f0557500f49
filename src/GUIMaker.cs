/*
 * Defines a component whose only member is an empty Main method.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIMaker : MonoBehaviour
{
	public virtual void  Main (){
	}
}
