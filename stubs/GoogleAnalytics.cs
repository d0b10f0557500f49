// Stand-in for the analytics plug-in: no network, it writes each screen to standard output.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;
	public virtual void Awake (){
		instance = this;
	}
	public virtual void LogScreen (string title){
		System.Console.WriteLine("Analytics: " + title);
	}
}
