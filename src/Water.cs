/*
 * Scrolls the normal and main texture offsets of this mesh's material each frame, at speed scaled
 * by m and m2 respectively.
 */
using UnityEngine;

public class Water : MonoBehaviour {
	public Vector2 speed;
	public float m;
	public float m2;

	void Update()
	{
		Material mt = GetComponent<MeshRenderer>().material;
		Vector2 normalTex = mt.GetTextureOffset("_NormalTex");
		mt.SetTextureOffset("_NormalTex", normalTex + speed * m * Time.deltaTime);

		Vector2 mainTex = mt.GetTextureOffset("_MainTex");
		mt.SetTextureOffset("_MainTex", mainTex + speed * m2 * Time.deltaTime);
		GetComponent<MeshRenderer>().material = mt;
	}
}
