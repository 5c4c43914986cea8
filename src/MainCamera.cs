using UnityEngine;

// On the main camera: pans it with drags and keeps its starting size.
public class MainCamera : MonoBehaviour {
	static MainCamera c;
	Camera cam;
	float startSize;

	void Awake() {
		c = this;
		cam = GetComponent<Camera>();
		startSize = cam.orthographicSize;
	}

	// delta in screen pixels; the world follows the finger.
	public static void setDrag(Vector2 delta) {
		float unit = 2f * c.cam.orthographicSize / Screen.height;
		c.transform.position -= new Vector3(delta.x * unit, delta.y * unit, 0);
	}

	public static void resetSize() {
		c.cam.orthographicSize = c.startSize;
	}

	public static Bounds getVisibleArea() {
		float h = 2f * c.cam.orthographicSize;
		Vector3 p = c.transform.position;
		return new Bounds(new Vector3(p.x, p.y, 0), new Vector3(h * Screen.width / Screen.height, h, 0));
	}
}
