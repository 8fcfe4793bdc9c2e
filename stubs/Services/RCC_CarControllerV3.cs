// Third-party car physics stand-in: not the car controller, a type only.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour {
}
