/*
 * Sets the global _LightColor shader colour each frame: from the time-of-day gradient in mode 0,
 * plain white in any other mode. It also tints the main camera background by that colour.
 */
using UnityEngine;

public class Sun : MonoBehaviour {
	public Gradient colors;
	public bool onlyDay;
	public Color waterColor;
	private int mode = 0;

	static private Sun s;

	void Awake()
	{
		s = this;
	}

	void Update()
	{
		Color c = Color.white;
		if (mode == 0)
		{
			float v = TimeSystem.getTimeFactor();
			c = colors.Evaluate(v);
		}
		Shader.SetGlobalColor("_LightColor", c);

		Camera.main.backgroundColor = new Color(waterColor.r * c.r, waterColor.g * c.g, waterColor.b * c.b);
	}

	static public void setMode(int i)
	{
		s.mode = i;
	}
}
