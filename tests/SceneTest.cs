using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene at time 0, with a new profile in a folder of its own.
/// </summary>
public abstract class SceneTest : IDisposable {
	readonly string folder = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));

	protected SceneTest() {
		Host.Reset();
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		ProfileData.Load();
		AdvController.IsReady = true;
		QuestSystem.QuestManager.Instance.IsActiveTutorial = false;
		QuestSystem.QuestManager.Instance.IsTraceTutorial = false;
		Regulation.Instance.TypeGame = TypeGame.DRIFT;
		OffersButtonsController.WeekendOfferData = null;
		ContractManager.NoInternetNeeded = false;
	}

	protected static DataBase.PlayerData Profile {
		get { return ProfileData.Instance.PlayerData; }
	}

	/// <summary>
	/// Opens the screen as the example does and lets its first frames run.
	/// </summary>
	protected static void Open(string screen, float seconds = 0.1f) {
		Screens.Open(screen);
		Host.Run(seconds);
	}

	protected static T Get<T>(string name) where T : Component {
		return Host.Named(name).GetComponent<T>();
	}

	protected static string TextOf(string name) {
		return Get<Text>(name).text;
	}

	protected static bool Shown(string name) {
		return Host.Named(name).activeInHierarchy;
	}

	protected static string[] Lines() {
		return Screens.Show().ToArray();
	}

	public void Dispose() {
		Host.Reset();
		Directory.Delete(folder, true);
	}
}
