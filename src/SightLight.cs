using UnityEngine;

public class SightLight : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// New random size and roll every frame make the light flicker: length 100–150, width
		// 30–90.
		float length = UnityEngine.Random.Range(1.0f, 1.5f) * 100f;
		float width = UnityEngine.Random.Range(0.5f, 1.5f) * 60f;

		transform.localScale = new Vector3(width, 8, length);
		Vector3 angle = transform.localEulerAngles;
		angle.z = UnityEngine.Random.Range(0f, 90f);
		transform.localEulerAngles = angle;
	}
}
