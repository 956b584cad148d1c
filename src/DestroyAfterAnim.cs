/*
 * Destroys its game object on the first frame the assigned sprite is no longer animating.
 */
using UnityEngine;

public class DestroyAfterAnim : MonoBehaviour {
	
	public PackedSprite Sprite;
	
	private void Update () {
		if (!Sprite.IsAnimating()) {
			Destroy(gameObject);
		}
	}
	
}
