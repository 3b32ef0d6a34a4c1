/*
 * Counts calls to AddNumber. Every call invokes addNumberFunc, and once the count reaches Number,
 * that call and every later one also invoke reachNumber. The count starts at zero, and
 * GetCurrentValue returns it.
 */
using UnityEngine;

public class NumberTrigger : MonoBehaviour {

    public int Number; 
    private int currNumber;
	// Use this for initialization
	void Start () {
	
	}
	public delegate void AddNumberFunc();
    public delegate void ReachNumber();
    public ReachNumber reachNumber;
    public AddNumberFunc addNumberFunc;
    public void AddNumber()
    {
        ++currNumber;
        if (addNumberFunc != null)
        {
            addNumberFunc();
        }
        if (currNumber >= Number && reachNumber != null)
        {
            reachNumber();
        }
    }
    

    public int GetCurrentValue()
    {
        return currNumber;
    }


}
