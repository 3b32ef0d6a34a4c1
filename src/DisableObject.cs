/*
 * Deactivates its GameObject disableTime seconds after StartDisable is called.
 */
using UnityEngine;
using System.Collections;

public class DisableObject : MonoBehaviour
{
    public float disableTime = 0.0f;
	// Use this for initialization
	void Start ()
	{
	
	}
	
    public IEnumerator Disable()
    {
        yield return new WaitForSeconds(disableTime);
		gameObject.SetActive(false);
    }

    public void StartDisable()
    {
        // Stopping earlier coroutines means a repeated call restarts the delay.
        StopAllCoroutines();
        StartCoroutine(Disable());
    }
}
