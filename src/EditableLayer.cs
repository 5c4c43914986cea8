using UnityEngine;

public class EditableLayer : MonoBehaviour {
	public int i;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		EditableLayers.add(this);
	}

	void OnDisable()
	{
		EditableLayers.remove(this);
	}
}
