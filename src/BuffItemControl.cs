/*
 * Unity component whose only behaviour is destroying its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffItemControl : MonoBehaviour {
	void Start () {
		
	}

	void Update () {
		
	}

	public void Remove() {
		Destroy (gameObject);
	}
}
