/*
 * Sets the alpha of each listed object's Image, or of its Text when it has no Image, to 0.3 in
 * Fade and to 1 in White, keeping the color channels. Objects with neither component are left
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorParthnershipFade : MonoBehaviour {
	
	public GameObject[] ObjectsFade;


	public void Fade() {
		foreach (GameObject objFade in ObjectsFade) {
			if (objFade.GetComponent<Image>()) {
				Color newColor = objFade.GetComponent<Image>().color;
				newColor.a = 0.3f;
				objFade.GetComponent<Image>().color = newColor;
			} else if (objFade.GetComponent<Text>()) {
				Color newColor = objFade.GetComponent<Text>().color;
				newColor.a = 0.3f;			
				objFade.GetComponent<Text>().color = newColor;
			}
		}
	}

	public void White() {
		foreach (GameObject objFade in ObjectsFade) {
			if (objFade.GetComponent<Image>()) {
				Color newColor = objFade.GetComponent<Image>().color;
				newColor.a = 1;
				objFade.GetComponent<Image>().color = newColor;
			} else if (objFade.GetComponent<Text>()) {
				Color newColor = objFade.GetComponent<Text>().color;
				newColor.a = 1;			
				objFade.GetComponent<Text>().color = newColor;
			}
		}
	}
}
