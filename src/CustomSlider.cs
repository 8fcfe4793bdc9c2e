/*
 * Extends Slider with end-cap images and an optional signed sub-bar, all updated in LateUpdate;
 * Awake makes the slider non-interactive, so its values come from code. The main ear images turn
 * on when value leaves 0 and turn off when it returns to 0, and IsActiveEars remembers the current
 * state so SetActive runs only on changes. When SubSlider is set, blue and red bars share a width
 * equal to SubValue's magnitude, and its sign picks which bar shows. The four sub ear images
 * follow SubValue's zero state the same way.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CustomSlider : Slider {
    public bool IsActiveEars;
    public Image L_fillEar;
    public Image R_fillEar;

    public bool SubSlider;
    [ConditionalHideAttribute("SubSlider", false)]
    public RectTransform subSliderBlue;
    [ConditionalHideAttribute("SubSlider", false)]
    public RectTransform subSliderRed;

    public float SubValue;
    public float SubValueMin;
    public float SubValueMax;

    public Image Sub_L_fillEar;
    public Image Sub_R_fillEar;
    public Image Sub_L_fillEarRed;
    public Image Sub_R_fillEarRed;

    public Text BlueTextValue;
    public Text RedTextValue;
    public bool IsActiveSubEars;

    protected override void Awake() {
        base.Awake();
        interactable = false;
    }


    void LateUpdate() {
        if (!IsActiveEars) {
            if (value != 0) {
                IsActiveEars = true;
                L_fillEar.gameObject.SetActive(IsActiveEars);
                R_fillEar.gameObject.SetActive(IsActiveEars);
            }
        } else {
            if (value == 0) {
                IsActiveEars = false;
                L_fillEar.gameObject.SetActive(IsActiveEars);
                R_fillEar.gameObject.SetActive(IsActiveEars);
            }
        }


        if (SubSlider) {
            // For example, SubValue -35 sets both widths to 35 and shows only the red bar, while 0
            // shows the blue bar at zero width.
            subSliderRed.sizeDelta = subSliderBlue.sizeDelta = new Vector2(Mathf.Abs(SubValue), subSliderBlue.sizeDelta.y);

            if (SubValue < 0) {
                subSliderBlue.gameObject.SetActive(false);
                subSliderRed.gameObject.SetActive(true);
            } else {
                subSliderBlue.gameObject.SetActive(true);
                subSliderRed.gameObject.SetActive(false);
            }

            if (!IsActiveSubEars) {
                if (SubValue == 0) {
                    return;
                } else {
                    IsActiveSubEars = true;
                    Sub_L_fillEar.gameObject.SetActive(IsActiveSubEars);
                    Sub_L_fillEarRed.gameObject.SetActive(IsActiveSubEars);
                    Sub_R_fillEar.gameObject.SetActive(IsActiveSubEars);
                    Sub_R_fillEarRed.gameObject.SetActive(IsActiveSubEars);
                }
            } else {
                if (SubValue == 0) {
                    IsActiveSubEars = false;
                    Sub_L_fillEar.gameObject.SetActive(IsActiveSubEars);
                    Sub_L_fillEarRed.gameObject.SetActive(IsActiveSubEars);
                    Sub_R_fillEar.gameObject.SetActive(IsActiveSubEars);
                    Sub_R_fillEarRed.gameObject.SetActive(IsActiveSubEars);
                }
            }
        }
    }
}
