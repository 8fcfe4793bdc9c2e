// Billing stand-in: not the store's purchase button, a type only.
namespace UnityEngine.Purchasing {
	public class PurchaseButton : MonoBehaviour {
	}
}
