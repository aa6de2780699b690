using UnityEngine;

public class EmptyGameLogic : MonoBehaviour {

	public int numLoops = 10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		int a = 0;
		// Does numLoops increments per frame, and zero or a negative count does none.
		for(int i = 0; i<numLoops; i++)
		{
			a++;
		}
	}
}
