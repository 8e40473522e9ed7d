/*
 * Poses the scene object named Pitcher and gives the camera found under PitcherCamera a depth of
 * 30. Setup holds the pitcher's Animator on the first frame of its current state and turns the
 * object 180 degrees about Y. It then moves the object to a fixed X and Y picked from the
 * UITools.SC value and the screen width, keeping its Z.
 */
using Domain;
using UnityEngine;

public class SetupPitcher
{
	public SetupPitcher ()
	{
	}

	public void Setup (GameState gs)
	{
		// Scale the pitcher as necessary.
		float scale = UITools.SC (gs);
		GameObject pitcher = GameObject.Find ("Pitcher");
		GameObject pitcherCamera = GameObject.Find ("PitcherCamera");
		Camera innerCamera = GameObjectUtils.GetComponentNamed<Camera> (pitcherCamera, string.Empty);
		if (innerCamera != null) {
			innerCamera.depth = 30;
		}
		if (pitcher != null) {
			Animator animator = pitcher.GetComponent<Animator> ();
			if (animator != null) {
				animator.speed = 0;
				animator.ForceStateNormalizedTime (0);
			}
			float newX = pitcher.transform.position.x;
			float newY = pitcher.transform.position.y;
			float newZ = pitcher.transform.position.z;
			float newScale = 1;
			float scaleX = pitcher.transform.localScale.x;
			float scaleY = pitcher.transform.localScale.y;
			float scaleZ = pitcher.transform.localScale.z;
			
			if (scale <= 1) {
				// SD image is 960 x 640;
				newX = 0.1f;
				newY = 0.1f;
				newScale = 1f;
				
			} if (scale > 1) {
				// HD image is 1920 * 1280;
				newX = 0.1f;
				newY = -0.42f;
				newScale = 1f;
				
			} else if (ScreenInfo.width >= 400) {
				// Large screen, enlarge.
				newX = 0.1f;
				newY = -0.55f;
				newScale = 1.25f;
			}
			
			pitcher.transform.Rotate (0, 180, 0);
			pitcher.transform.position = new Vector3 (newX, newY, newZ);
			// Multiplying keeps the object's own proportions; a factor of 1.25 turns a scale of 2
			// into 2.5.
			pitcher.transform.localScale = new Vector3 (scaleX * newScale, scaleY * newScale, scaleZ * newScale);
		}
	}
}
