using UnityEngine;

/// <summary>
/// The garage's tournament lights, switched off while a popup covers the garage.
/// </summary>
public class GarageTournamentManager : MonoBehaviour {
	static GarageTournamentManager instance;

	[SerializeField] GameObject lights;

	void Awake() {
		instance = this;
	}

	public static void SwitchLight(bool on) {
		if (instance) {
			instance.lights.SetActive(on);
		}
	}
}
