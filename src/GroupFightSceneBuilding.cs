using UnityEngine;

public class GroupFightSceneBuilding : MonoBehaviour {
    
	/// <summary>
	/// Starts null until assigned through ID.
	/// </summary>
	protected string id;

	/// <summary>
	/// Unity creates MonoBehaviours itself; code should not call this constructor with new.
	/// </summary>
	public GroupFightSceneBuilding() {
	}

	public string ID {
		get { return id; }
		set { this.id = value; }
	}

    // Use this for initialization
    public void Start() {
	
	}
	
	// Update is called once per frame
	public void Update() {
	
	}
}
