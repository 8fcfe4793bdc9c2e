/*
 * Drives the race start and the lap timer display. Awake publishes the instance, registers it with
 * Regulation and binds three text fields to CCounter's static change events, which OnDestroy
 * unbinds. Start loads the trace's time limit into Regulation, shows it, waits one second and runs
 * AnimStart unless a trace tutorial is active, in which case TutorialStart has to launch it.
 * AnimStart holds the car bodies during the countdown animation, then frees them and finally sets
 * Regulation's IsTimeStart flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Время шкалы
/// </summary>
public class TimeCount{
    public float mSeconds;
    public float seconds;
    public float minutes;
}
/// <summary>
/// Таймер на трасе
/// </summary>
public class UITimeCounter : MonoBehaviour {

    public static UITimeCounter Instance;

    private TimeCount CurrentTimes;
    private TimeCount MaxTimes;
    
    public Text StartTimer;
    public Text CurrentTimerTextMinutes;
    public Text CurrentTimerTextSeconds;
    public Text CurrentTimerTextMSeconds;
    public Text TimerText;
    /// <summary>
    /// Countdown length in seconds; AnimStart holds the bodies this long, then waits another third
    /// of it (about 0.99 s) before setting the start flag.
    /// </summary>
    private float startTime = 3f;
    public List<Rigidbody> rigidbodyCar;
    private RCC_CarControllerV3 carController;
    bool IsStarted { get { return Regulation.Instance.IsTimeStart; } set { Regulation.Instance.IsTimeStart = value; } }

    [SerializeField]
    private Animator startAnimation;
    [SerializeField]
    private Animator finishAnimation;

    private Times TempTimes;
    public Times TotalTimes
    {
        get
        {
            // Builds a new Times from CurrentTimes on every read; CurrentTimes is assigned only in
            // Start.
            return new Times(CurrentTimes.mSeconds, CurrentTimes.seconds, CurrentTimes.minutes);
        }
    }

    public void TutorialStart()
    {
        StartCoroutine(AnimStart());
    }

    void Awake () {
        Instance = this;
        Regulation.Instance.SetUITimer(this);
        // Replaces any list set in the inspector, so bodies must be added after Awake for
        // AnimStart to freeze them.
        rigidbodyCar = new List<Rigidbody>();

        // new timer
        CCounter.onChangedMinutes += onChangedMinutes;
        CCounter.onChangedMSeconds += onChangedMSeconds;
        CCounter.onChangedSeconds += onChangedSeconds;
    }

    void onChangedMinutes(int m) {
        CurrentTimerTextMinutes.text = m.ToString("00");
    }

    void onChangedMSeconds(int m) {
        // Drops the last digit so two digits remain: 570 becomes 57 and prints as "57".
        m /= 10;
        CurrentTimerTextMSeconds.text = m.ToString("00");
    }

    void onChangedSeconds(int s) {
        CurrentTimerTextSeconds.text = s.ToString("00");
    }

    void OnDestroy() {
        CCounter.onChangedMinutes -= onChangedMinutes;
        CCounter.onChangedMSeconds -= onChangedMSeconds;
        CCounter.onChangedSeconds -= onChangedSeconds;
    }

    IEnumerator Start()
    {
        CurrentTimes = new TimeCount();
        Regulation.Instance.MaxTime = GameData.Instance.GameDataBase.GetTraceById(Singleton<GameManager>.Instance.CurrentTraceId).MaxTime;
        Regulation.Instance.UpdateLaps();
        Regulation.Instance.Initialize();

        TimerText.text = string.Format("{0}:{1}:{2}", TimeToString(Regulation.Instance.MaxTime.minutes), TimeToString(Regulation.Instance.MaxTime.seconds), TimeToString(Regulation.Instance.MaxTime.mSeconds));
        yield return new WaitForSeconds(1f);
        // During a trace tutorial the countdown is left for TutorialStart to trigger.
        if (!QuestSystem.QuestManager.Instance.IsTraceTutorial)
        {
            StartCoroutine(AnimStart());
        }
    }

    public IEnumerator AnimStart()
    {
        foreach(Rigidbody body in rigidbodyCar)
        {
            // Locks horizontal movement and yaw while the start animation plays; vertical movement
            // and the other rotations stay free.
            body.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        }
        startAnimation.SetTrigger("Go");
        yield return new WaitForSeconds(startTime);
        foreach (Rigidbody body in rigidbodyCar)
        {
            body.constraints = RigidbodyConstraints.None;
        }
        carController = FindObjectOfType(typeof(RCC_CarControllerV3)) as RCC_CarControllerV3;
        yield return new WaitForSeconds(startTime*0.33f);
        StartTimer.enabled = false;
        // Writes Regulation.Instance.IsTimeStart through the IsStarted property.
        IsStarted = true;
    }

    public void AnimFinish()
    {
        finishAnimation.SetTrigger("Go");
    }

    static string TimeToString(float time)
    {
        // Keeps only the first one or two characters of the float's text: 7 gives "07", 45 gives
        // "45", and 7.5 also gives "07" because only the leading character is used.
        char[] arr = time.ToString().ToCharArray();

        return (time < 10 ? "0" + arr[0] : arr[0] + string.Empty + arr[1]);
    }

    public void ShowFinishText()
    {
        // Fires the same trigger as AnimFinish and also logs.
        finishAnimation.SetTrigger("Go");
        Debug.Log("finish");
    }
}
