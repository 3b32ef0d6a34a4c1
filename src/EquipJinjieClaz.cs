using UnityEngine;

/// <summary>
/// Its Unity callbacks are all empty; it adds no behaviour.
/// </summary>
public class EquipJinjieClaz : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void Awake()
	{
	
	}

	// Update is called once per frame
	void Update () {
	
	
	}
}
