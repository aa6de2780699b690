using UnityEngine;

public class PrintMemory : MonoBehaviour {
	private float time;
	[SerializeField]
	private float delta = 0.5f;
	
	// Update is called once per frame
	void Update () {
		// Runs Print at most once every delta seconds of game time.
		if (time + delta < Time.time) {
			Print ();
			time = Time.time;
		}
	}
	
	void Print() {
	}
}
