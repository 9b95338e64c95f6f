/*
 * Rescales the main camera's orthographic size once at start by a 600/1024 factor and the screen's
 * height-to-width ratio.
 */
using UnityEngine;

public class CameraSizeController : MonoBehaviour
{

	void Start()
	{

		float targetX = Camera.main.orthographicSize / 1024 * 600;
		float targetY = targetX / Screen.width * Screen.height;

		Camera.main.orthographicSize = targetY;
				
	}
}
