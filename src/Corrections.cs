/*
 * A component whose empty Awake does nothing at run time.
 */
using UnityEngine;

public class Corrections : MonoBehaviour {
	void Awake () {
	}
}
