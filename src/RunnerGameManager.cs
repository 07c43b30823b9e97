/*
 * Controls one runner session. StartGame resets points and marks the level started, which the
 * jump, scenery and obstacle code wait on, then starts the cat's run and a one-second distance
 * counter. OnGameEnd stops the counter and clears the started flag. It then adds the session
 * points to the saved total, raises saved happiness by 25 capped at 100, and shows the end panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class RunnerGameManager : MonoBehaviour {

    public GameObject UIGameEnd;  

    public Text distanceText;
    public Text pointsText;
    public Text summaryLabel;
    public CatRunnerMovement catMovement;

    public static RunnerGameManager Instance;

    private bool levelStarted;
    private int mPoints;
    /// <summary>
    /// Reset only in Start, not in InitGame, so a second StartGame on the same object keeps
    /// counting from the earlier value.
    /// </summary>
    private int elapsedTime;

    public bool IsLevelStarted
    {
        get { return levelStarted; }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start () {
        elapsedTime = 0;
    }

    public void StartGame()
    {
        InitGame();
    }

    private void InitGame()
    {
        mPoints = 0;
        levelStarted = true;

        catMovement.StartGame();
        InvokeRepeating("TimerTick", 1, 1);
        // Shows the counter at once instead of waiting for the first tick one second later.
        UpdateDistanceLabel();
    }

    void TimerTick()
    {
        elapsedTime++;
        UpdateDistanceLabel();
    }

    void UpdateDistanceLabel()
    {
        distanceText.text = elapsedTime.ToString();
    }

    public void OnGameEnd()
    {
        // Without a method name this cancels every pending invoke on this component, here the
        // distance timer.
        CancelInvoke();
        levelStarted = false;

        summaryLabel.text = string.Format("Congratulations! You got {0} points!\nLittle kitty is so happy playing with you", mPoints);
        float happiness = PlayerPrefs.GetFloat(KittyConstants.CAT_HAPPINESS, 0f);

        happiness += 25;
        happiness = happiness > 100 ? 100 : happiness;
        PlayerPrefs.SetFloat(KittyConstants.CAT_HAPPINESS, happiness);

        int points = PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);
        points += mPoints;
        PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, points);

        UIGameEnd.SetActive(true);
    }

    public void IncrementPoints(int points)
    {
        mPoints += points;
        pointsText.text = mPoints.ToString();
    }
}
