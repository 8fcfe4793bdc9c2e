/*
 * Holds references to a label image, a color image and a purchase button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ColorButtonParams : MonoBehaviour {
    public Image Label;
    public Image ImageColor;
    public PurchaseButton Button;
}
