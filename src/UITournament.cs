using UnityEngine;

/// <summary>
/// The tournament screen; Instance is set while it is in the scene.
/// </summary>
public class UITournament : MonoBehaviour {
	public static UITournament Instance;

	void Awake() {
		Instance = this;
	}
}
