/*
 * Plays the duck sound on the FX stream only while the object's x is inside the screen edges,
 * widened by half a unit on each side.
 */
using UnityEngine;
using OBTAVEL;

public class DuckController : MonoBehaviour 
{
	
	Vector2 screenBounds;
	public AudioClip Duck_Sound;

	// Use this for initialization
	void Start () {

		// x holds the left limit and y the right limit; they are not a position.
		screenBounds.x = GetScreen.left-0.5f;
		screenBounds.y = GetScreen.right+0.5f;

	}
	
	public void PlayIdleSound()
    {
        if (transform.position.x < screenBounds.y) {
			if (transform.position.x > screenBounds.x) 
			{
				AudioController.PlaySound (Duck_Sound, StreamGroup.FX, 1.0f, false);
			}
		}
	}
}
