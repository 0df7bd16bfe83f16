/*
 * Empty MonoBehaviour: its Awake does nothing and the class keeps no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Background : MonoBehaviour {

	void Awake() {
	}
}
