/*
 * Destroys the assigned object's GameObject when the close handler runs.
 */
using UnityEngine;

public class ClosePrefabPanel : MonoBehaviour {

	public Transform deleteThisPrefab;

	public void ClosePrefabPanelDel(){
		Destroy (deleteThisPrefab.gameObject);
	}
}
