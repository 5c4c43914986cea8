/*
 * Sways the object around the world z axis from a captured rest rotation. Perlin noise keyed by
 * time and position scales both speed and amplitude between 0.33 and 1, so neighbouring objects
 * move differently.
 */
using UnityEngine;

public class Wind : MonoBehaviour {
	public float intensity;
	public float frequency;
	float t;
	float phase;
	float speed;
	Quaternion r0 = Quaternion.identity;
	bool started;

	void Update()
	{
		t += Time.deltaTime;
		float intensityFactor = Mathf.Clamp(Mathf.PerlinNoise(t / 10, (this.transform.position.y + this.transform.position.x) / 10), 0.33f, 1);
		float facFrequency = frequency * intensityFactor;
		float facIntensity = intensity * intensityFactor;
		phase += Time.deltaTime * facFrequency;
		// Resetting to r0 first keeps the swing from accumulating.
		this.transform.rotation = r0;
		transform.Rotate(Vector3.forward, Mathf.Sin(phase) * facIntensity * 22.5f, Space.World);		
	}

	public void start()
	{
		if (!started)
		{
			// Captured once, so re-enabling never adopts a swayed pose as the rest rotation.
			r0 = transform.rotation;
			started = true;
		}
		transform.rotation = r0;
	}

	void OnEnable()
	{
		start();
	}
}
