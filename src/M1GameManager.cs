/*
 * Runs a 60-second collecting round. StartGame starts the pattern manager and a once-per-second
 * timer, and pickups add to the score. When the timer runs out, the round's score is added to the
 * saved point total, saved happiness rises by 25 capped at 100, and a summary panel appears. Score
 * and time reset each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class M1GameManager : MonoBehaviour {

    private int maxTime;
    private int playerScore;

    public static M1GameManager Instance;

    public MPatternManager patternManager;
    public Text scoreLabel;
    public Text timerLabel;
    public Text summaryLabel;
    public GameObject UISummary;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        initComponent();
    }

    private void initComponent()
    {
        maxTime = 60;
        playerScore = 0;
    }

    void Start () {
        
    }

    private void TimerTick()
    {
        // The count goes from 60 down to 0 over ticks 1 to 60; the summary runs on the 61st tick,
        // about 61 seconds after StartGame.
        if (maxTime > 0)
        {
            maxTime--;
            timerLabel.text = string.Format("{0}", maxTime);
        }
        else
        {
            CancelInvoke("TimerTick");
            summaryLabel.text = string.Format("Congratulations! You got {0} points!\nLittle kitty is so happy playing with you", playerScore);
            float happiness = PlayerPrefs.GetFloat(KittyConstants.CAT_HAPPINESS, 0f);

            happiness += 25;
            // A saved 90 becomes 115 and is capped to 100.
            happiness = happiness > 100 ? 100 : happiness;
            PlayerPrefs.SetFloat(KittyConstants.CAT_HAPPINESS, happiness);

            int points = PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);
            points += playerScore;
            PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, points);

            UISummary.SetActive(true);
        }
    }

    public void StartGame()
    {
        if(patternManager)
        {
            patternManager.StartLevel();
            // The timer starts only when a pattern manager is assigned; without one, StartGame
            // does nothing.
            InvokeRepeating("TimerTick", 1, 1);
        }
    }

    public void AddPlayerScore(int points)
    {
        playerScore += points;
        scoreLabel.text = string.Format("{0}", playerScore);
    }
}
