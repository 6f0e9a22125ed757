/*
 * Toggles every assigned shock gate together, skipping empty slots in the gate array, which starts
 * with eight slots.
 */
using UnityEngine;

public class ElectricityLinked : MonoBehaviour {

	public bool switchOn;
	public ShockGateToggle[] shockGate = new ShockGateToggle[8];
	
	void Start () {
	
	}

	public void ToggleStates() {
		for (int i = 0; i < shockGate.Length; i++) {
			if (shockGate[i]) {
				shockGate[i].ToggleState();
			}
		}
	}
}
