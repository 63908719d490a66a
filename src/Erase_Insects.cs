/*
 * Destroys every object tagged with any of the five species tags, then instantiates the Bugs
 * resource. Unity defers Destroy to the end of the frame, so the old insects still exist while the
 * new resource appears.
 */
using UnityEngine;

public class Erase_Insects : MonoBehaviour {

	void Start () {

	}
	
	void Update () {
	
	}

	public void EraseInsects () {
		GameObject[] insects = GameObject.FindGameObjectsWithTag("Type_A");
		for (int i=insects.Length-1; i>=0; i--) {
			Destroy(insects[i]);
		}
		insects = GameObject.FindGameObjectsWithTag("Type_B");
		for (int i=insects.Length-1; i>=0; i--) {
			Destroy(insects[i]);
		}
		insects = GameObject.FindGameObjectsWithTag("Type_C");
		for (int i=insects.Length-1; i>=0; i--) {
			Destroy(insects[i]);
		}
		insects = GameObject.FindGameObjectsWithTag("Type_D");
		for (int i=insects.Length-1; i>=0; i--) {
			Destroy(insects[i]);
		}
		insects = GameObject.FindGameObjectsWithTag("Type_E");
		for (int i=insects.Length-1; i>=0; i--) {
			Destroy(insects[i]);
		}
		Instantiate(Resources.Load("Bugs"));
	}
}
