namespace QuestSystem {
	/// <summary>
	/// The tutorial's state: whether it runs, on the track too, and whether the upgrade screen is
	/// ready for it.
	/// </summary>
	public class QuestManager {
		public static readonly QuestManager Instance = new QuestManager();

		public bool IsActiveTutorial;
		public bool IsTraceTutorial;
		public bool IsReadyTutorial;
	}
}
