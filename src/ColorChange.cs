/*
 * Cycles the sprite's color around the hue wheel forever: Start caches the SpriteRenderer and
 * starts one coroutine, which moves one channel at a time by 0.02 every 0.1 seconds. From pure red
 * (1,0,0) it passes through magenta, blue, cyan, green and yellow back to red. Each leg takes
 * about 50 steps, or 5 seconds.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class ColorChange : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;
	public virtual void  Start (){
		spriteRenderer = (SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer));
		StartCoroutine(change());
	}
	
	public virtual IEnumerator change (){
		while (true) {
			// Each loop stops at the first step that reaches or passes its bound, so the channel
			// may end slightly past 0 or 1 and the next leg starts from there.
			while (spriteRenderer.color.b < 1) {
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b + 0.02f, spriteRenderer.color.a);
				yield return new WaitForSeconds(0.1f);
			}
			while (spriteRenderer.color.r > 0) {
				spriteRenderer.color = new Color(spriteRenderer.color.r - 0.02f, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a);
				yield return new WaitForSeconds(0.1f);
			}
			while (spriteRenderer.color.g < 1) {
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g + 0.02f, spriteRenderer.color.b, spriteRenderer.color.a);
				yield return new WaitForSeconds(0.1f);
			}
			while (spriteRenderer.color.b > 0) {
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b - 0.02f, spriteRenderer.color.a);
				yield return new WaitForSeconds(0.1f);
			}
			while (spriteRenderer.color.r < 1) {
				spriteRenderer.color = new Color(spriteRenderer.color.r + 0.02f, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a);
				yield return new WaitForSeconds(0.1f);
			}
			while (spriteRenderer.color.g > 0) {
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g - 0.02f, spriteRenderer.color.b, spriteRenderer.color.a);
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	public virtual void  Main (){
	}
}
