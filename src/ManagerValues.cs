using UnityEngine;


/**
 * Class that defines sounds and color scheme during the game
 */
public class ManagerValues : MonoBehaviour {

	public AudioSource placeSound;
	public AudioSource rotateSound;

	public Color itemDragNormalColor = Color.white;
	public Color itemDragValidColor = Color.green;
	public Color itemDragInvalidColor = Color.red;

	public Color objectNormalColor = Color.white;
	public Color objectSelectColor = Color.blue;
	/// <summary>
	/// Color alpha, 0 to 1; 0.5 is half transparent.
	/// </summary>
	public float othersObjectsAlpha = 0.5f;

	void Start () {
	
	}


	void Update () {
	
	}
}
