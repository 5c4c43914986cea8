using UnityEngine;

// On the main camera: pans it with drags and keeps its starting view.
public class MainCamera : MonoBehaviour {
	static MainCamera c;
	Camera cam;
	float startSize;
	Vector3 startPosition;

	void Awake() {
		c = this;
		cam = GetComponent<Camera>();
		startSize = cam.orthographicSize;
		startPosition = transform.position;
	}

	// delta in screen pixels; the world follows the finger.
	public static void setDrag(Vector2 delta) {
		float unit = 2f * c.cam.orthographicSize / Screen.height;
		c.transform.position -= new Vector3(delta.x * unit, delta.y * unit, 0);
	}

	// The starting view: the map screens have no pan of their own to bring a panned camera back.
	public static void resetSize() {
		c.cam.orthographicSize = c.startSize;
		c.transform.position = c.startPosition;
	}

	public static Bounds getVisibleArea() {
		float h = 2f * c.cam.orthographicSize;
		Vector3 p = c.transform.position;
		return new Bounds(new Vector3(p.x, p.y, 0), new Vector3(h * Screen.width / Screen.height, h, 0));
	}
}
