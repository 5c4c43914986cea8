using UnityEngine;

// Shakes its object side to side for a while, then puts it back.
public class Shake : MonoBehaviour
{
	float t;
	float duration;
	float frequency;
	float amplitude;
	bool shaking;
	Vector3 start;

	public void shake(float duration, float frequency, float amplitude)
	{
		if (!shaking)
			start = transform.localPosition;
		this.duration = duration;
		this.frequency = frequency;
		this.amplitude = amplitude;
		t = 0f;
		shaking = true;
	}

	void Update()
	{
		if (!shaking)
			return;
		t += Time.deltaTime;
		if (t >= duration)
		{
			transform.localPosition = start;
			shaking = false;
			return;
		}
		// The swing fades out over the duration.
		float x = amplitude * (1f - t / duration) * Mathf.Sin(2f * Mathf.PI * frequency * t);
		transform.localPosition = start + Vector3.right * x;
	}
}
