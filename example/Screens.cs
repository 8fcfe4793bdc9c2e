// The host's part: lays out a screen as the Unity editor's scene would, runs the loop, presses
// the screen's buttons and tells what the screen shows. The example program and the tests share it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Farm.Code;
using Newtonsoft.Json;
using UI;
using UnityEngine;
using UnityEngine.UI;

public static class Screens {
	public const float StepSeconds = 5f;
	static readonly Assembly game = typeof(ChestsPopup).Assembly;

	/// <summary>
	/// Lays out a screen by name: chests, chesttimer[:form], upgrade, track[:id[:mode]],
	/// racetimer[:id], contracts, weekend, countdown[:seconds], slider[:value[:subvalue]], fade,
	/// closepanel.
	/// </summary>
	public static void Open(string screen) {
		string[] p = screen.Split(':');
		Func<int, int, int> arg = (i, otherwise) => p.Length > i ? int.Parse(p[i]) : otherwise;
		Func<int, float> number = i => p.Length > i ? float.Parse(p[i], CultureInfo.InvariantCulture) : 0;
		switch (p[0]) {
		case "chests":
			Open(c => Chests(c));
			break;
		case "chesttimer":
			Open(c => {
				Chests(c);
				var timer = Add<ChestTimer>(c, typeof(CanvasGroup));
				Host.Set(timer, "translationType", arg(1, 0));
			});
			break;
		case "upgrade":
			Open(c => {
				Upgrade<UpgradeUi>(c);
				Chests(c);
			});
			break;
		case "track":
			Regulation.Instance.TypeGame = p.Length > 2 ? (TypeGame) Enum.Parse(typeof(TypeGame), p[2]) : TypeGame.DRIFT;
			Open(c => Add<TraceContainerUI>(c, typeof(LayoutElement)).traceId = arg(1, 1));
			break;
		case "racetimer":
			Singleton<GameManager>.Instance.CurrentTraceId = arg(1, 1);
			Open(c => {
				Add<CCounter>(c);
				Add<UITimeCounter>(c);
				Add<RCC_CarControllerV3>(c, typeof(Rigidbody));
			});
			// The car that the race scene spawns hands its body to the timer.
			UITimeCounter.Instance.rigidbodyCar.Add(Host.Named("RCC_CarControllerV3").GetComponent<Rigidbody>());
			break;
		case "contracts":
			Open(c => {
				Add<ContractManager>(c);
				Add<FarmController>(c);
			});
			break;
		case "weekend":
			Resources.PrefabBuilders["WeekendOffer/WeekendOfferContent"] = Compact;
			Open(c => {
				Add<WeekendOfferManager>(c).gameObject.SetActive(false);
				var content = Add<WeekendOfferContent>(c);
				Host.Set(content, "initializeOnStart", true);
				Compact(content);
			});
			break;
		case "countdown":
			// The countdown stays hidden until it is given its end.
			Open(c => Add<CountdownUI>(c).gameObject.SetActive(false));
			Find<CountdownUI>().initialize(DateTime.UtcNow.AddSeconds(arg(1, 3725)).Ticks, Localizator.Get("upgrade_timer"));
			break;
		case "slider":
			Open(c => {
				var slider = Add<CustomSlider>(c);
				slider.value = number(1);
				slider.SubSlider = p.Length > 2;
				slider.SubValue = number(2);
				foreach (Image ear in new[] { slider.L_fillEar, slider.R_fillEar, slider.Sub_L_fillEar, slider.Sub_R_fillEar, slider.Sub_L_fillEarRed, slider.Sub_R_fillEarRed }) {
					ear.gameObject.SetActive(false);
				}
			});
			break;
		case "fade":
			Open(c => {
				var fade = Add<ColorParthnershipFade>(c);
				fade.ObjectsFade[0].AddComponent<Image>();
				fade.ObjectsFade[1].AddComponent<Text>().text = "Partner";
				fade.ObjectsFade[2].AddComponent<Image>();
			});
			break;
		case "closepanel":
			Open(c => Add<ClosePrefabPanel>(c).deleteThisPrefab.gameObject.AddComponent<Text>().text = "Panel");
			break;
		default:
			throw new ArgumentException("unknown screen " + p[0]);
		}
	}

	/// <summary>
	/// The compact offer content has no description.
	/// </summary>
	static void Compact(Component content) {
		UnityEngine.Object.Destroy(Host.Get<Text>(content, "description").transform.parent.gameObject);
		Host.Set(content, "description", null);
	}

	/// <summary>
	/// Lays out the panels every screen calls and then the screen itself under a Canvas, and
	/// starts them all at once, as a scene is loaded.
	/// </summary>
	public static void Open(Action<Transform> layOut) {
		var canvas = new GameObject("Canvas");
		canvas.SetActive(false);
		canvas.AddComponent<Canvas>();
		var panels = Add<UIPanelController>(canvas.transform);
		Host.Get<GameObject>(panels, "mapSelection").SetActive(false);
		Host.Get<GameObject>(panels, "bank").SetActive(false);
		Add<LoadingOverlay>(canvas.transform);
		Add<NotEnoughMoneyUI>(canvas.transform);
		Add<PurchasePanel>(canvas.transform);
		Add<ErrorPanel>(canvas.transform);
		Add<UpgrateTimersManager>(canvas.transform);
		layOut(canvas.transform);
		canvas.SetActive(true);
	}

	/// <summary>
	/// A screen object with the component, and any beside it, its fields filled as saved.
	/// </summary>
	public static T Add<T>(Transform parent, params Type[] beside) where T : Component {
		var go = new GameObject(typeof(T).Name);
		go.transform.SetParent(parent, false);
		foreach (Type type in beside) {
			go.AddComponent(type);
		}
		T component = go.AddComponent<T>();
		Host.Fill(component);
		return component;
	}

	/// <summary>
	/// The chest popup, each step holding its own parts, and the item template inside its layout.
	/// </summary>
	static void Chests(Transform canvas) {
		var popup = Add<ChestsPopup>(canvas);
		Host.Get<ChestRewardItemUI>(popup, "itemTemplate").transform.SetParent(Host.Get<RectTransform>(popup, "layout"), false);
		Group(popup, "StepShowRewards", "layout", "goldButtonContainer", "silverButtonContainer", "advButtonContainer", "goldBackground", "silverBackground", "chestNameField", "rewardsScrollRect");
		Group(popup, "goldButtonContainer", "goldPrice");
		Group(popup, "silverButtonContainer", "silverPrice");
		Group(popup, "advButtonContainer", "advButton", "advButtonTimer");
		Group(popup, "StepShowMyRewards", "myRewards", "OpenCardButtons", "CardsPrices", "YourChose", "OpenMoreGold", "OpenMoreSilver", "skipAnimationButton", "renderTextureImage", "chooseCard");
		Group(popup, "OpenMoreGold", "OpenMoreGoldPrice");
		Group(popup, "OpenMoreSilver", "OpenMoreSilverPrice");
	}

	/// <summary>
	/// Puts the objects of the fields, each with its parent, inside the object of the group field.
	/// </summary>
	static void Group(Component screen, string group, params string[] fields) {
		Transform inside = Object(Host.Get<object>(screen, group)).transform;
		foreach (string field in fields) {
			object value = Host.Get<object>(screen, field);
			foreach (object item in value as Array ?? new[] { value }) {
				Object(item).transform.parent.SetParent(inside, false);
			}
		}
	}

	static GameObject Object(object fieldValue) {
		return fieldValue as GameObject ?? ((Component) fieldValue).gameObject;
	}

	/// <summary>
	/// The upgrade screen, UpgradeUi or Upgrade_UI, with a slot for each part.
	/// </summary>
	public static T Upgrade<T>(Transform canvas) where T : MonoBehaviour {
		var go = new GameObject(typeof(T).Name);
		go.transform.SetParent(canvas, false);
		T screen = go.AddComponent<T>();
		Host.Fill(screen, 5);
		// The countdown lies hidden inside the timer panel until it is given its end.
		bool current = typeof(T) == typeof(UpgradeUi);
		var countdown = Host.Get<CountdownUI>(screen, current ? "_timerField" : "timerField");
		countdown.gameObject.SetActive(false);
		countdown.transform.parent.SetParent(Host.Get<GameObject>(screen, current ? "TimerPanel" : "timerPanel").transform, false);
		if (current) {
			// The price boxes: one for a price in details, one for a price in money.
			Group(screen, "DetailsContainer", "DetailsNotEnough", "DetailsPurchase", "DetailsCountField", "DetailsCarIcon");
			Group(screen, "MoneyContainer", "PriceText");
		}
		var slots = (Array) Host.Get<object>(screen, current ? "DetailUi" : "Detail_UI");
		for (int i = 0; i < slots.Length; i++) {
			object slot = slots.GetValue(i);
			Host.Set(slot, "type", (TypeDetail) i);
			slots.SetValue(slot, i);
		}
		return screen;
	}

	public static T Find<T>() where T : Component {
		return (T) All().Select(o => o.GetComponent(typeof(T))).FirstOrDefault(c => c != null);
	}

	/// <summary>
	/// Presses a button: "Type.method", with ":value" where the button passes one: a value, or a
	/// JSON file read as the method's argument. A static field is set the same way.
	/// </summary>
	public static void Press(string call) {
		string[] p = call.Split(new[] { ':' }, 2);
		FieldInfo field = StaticField(call);
		if (field != null) {
			field.SetValue(null, Argument(field.FieldType, p[1]));
			return;
		}
		int dot = p[0].LastIndexOf('.');
		Type type = game.GetTypes().First(t => t.Name == p[0].Substring(0, dot));
		MethodInfo method = type.GetMethods().First(m => m.Name == p[0].Substring(dot + 1) && m.GetParameters().Length <= p.Length);
		object target = method.IsStatic ? null : All().Select(o => o.GetComponent(type)).First(c => c != null);
		object[] args = method.GetParameters().Select(a => a.IsOptional && p.Length < 2 ? a.DefaultValue : Argument(a.ParameterType, p[1])).ToArray();
		var routine = method.Invoke(target, args) as IEnumerator;
		if (routine != null) {
			((MonoBehaviour) target).StartCoroutine(routine);
		}
	}

	/// <summary>
	/// The static field that the call sets, such as the data a server hands over; else null.
	/// </summary>
	public static FieldInfo StaticField(string call) {
		string name = call.Split(':')[0];
		int dot = name.LastIndexOf('.');
		Type type = game.GetTypes().FirstOrDefault(t => t.Name == name.Substring(0, Math.Max(dot, 0)));
		return type == null ? null : type.GetField(name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
	}

	static object Argument(Type type, string value) {
		string json = File.Exists(value) ? File.ReadAllText(value) : value;
		return JsonConvert.DeserializeObject(json, type, JsonManager.Settings);
	}

	/// <summary>
	/// What the screen shows: each visible object of a field with its text, sprite or alpha,
	/// each other visible text, and each visible screen or panel of the game.
	/// </summary>
	public static List<string> Show() {
		var lines = new List<string>();
		foreach (GameObject o in All().Where(o => o.activeInHierarchy)) {
			var text = o.GetComponent<Text>();
			var image = o.GetComponent<Image>();
			var group = o.GetComponent<CanvasGroup>();
			var animator = o.GetComponent<Animator>();
			bool field = o.transform.parent != null && o.transform.parent.name.EndsWith(" parent");
			bool panel = o.GetComponents<MonoBehaviour>().Any(c => c.GetType().Assembly == game);
			if (!field && !panel && (text == null || text.text == string.Empty) && group == null) {
				continue;
			}
			string line = o.name;
			if (text != null && text.enabled) {
				line += ": " + text.text + Alpha(text.color.a);
			}
			if (image != null) {
				line += (image.sprite != null ? " [" + image.sprite.name + "]" : " [image]") + Alpha(image.color.a);
			}
			if (group != null) {
				line += Alpha(group.alpha);
			}
			if (animator != null && animator.LastTrigger != null) {
				line += " (played " + animator.LastTrigger + ")";
			}
			lines.Add(line);
		}
		return lines;
	}

	static string Alpha(float alpha) {
		return alpha < 1 ? string.Format(" (alpha {0:0.##})", alpha) : string.Empty;
	}

	/// <summary>
	/// The scene's objects, active or not, parents first.
	/// </summary>
	static IEnumerable<GameObject> All() {
		var stack = new Stack<Transform>(Host.Roots.Reverse().Select(r => r.transform));
		while (stack.Count > 0) {
			Transform t = stack.Pop();
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--) {
				stack.Push(t.GetChild(i));
			}
		}
	}
}
