using UnityEngine;
using TMPro;

public class CountdownTimer : MonoBehaviour
{
    public float totalTime = 120f; // Total time in seconds (e.g., 2 minutes)
    public float timeLeft = 120f;
    public bool isRunning = false;
    public TMP_Text timerText; // Reference to a TextMeshPro UI component for displaying the timer

    void Start()
    {
        // Every level starts from the full totalTime, whatever value timeLeft had in the
        // Inspector.
        timeLeft = totalTime;
        // Looked up before the first text update, so timerText need not be assigned in the
        // Inspector.
        timerText = GetComponent<TMP_Text>();
        UpdateTimerText();
        
        StartTimer();
    }

    void Update()
    {
        if (isRunning)
        {
            UpdateTimer();
            UpdateTimerText();
        }

        // Checked only while running, and TimeUp stops the timer, so it fires once.
        if(isRunning && timeLeft <= 0)
        {
            TimeUp();
        }
    }

    void StartTimer()
    {
        isRunning = true;
    }

    void UpdateTimer()
    {
        if (isRunning)
        {
            timeLeft -= Time.deltaTime;
        }
    }

    void UpdateTimerText()
    {
        // Calculate minutes and seconds
        int minutes = Mathf.FloorToInt(timeLeft / 60f);
        // Example: 125.7 seconds shows as 02:05. The fraction of a second is floored away.
        int seconds = Mathf.FloorToInt(timeLeft % 60f);

        // Update the TextMeshPro component
        timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public void ResetTimer()
    {
        timeLeft = totalTime;
        UpdateTimerText();
    }

    public void TimeUp()
    {
        isRunning = false;
        timeLeft = 0;
        UpdateTimerText();
        Debug.Log("Time's up!");
        // Time running out always reloads the current scene, which is how a level restarts.
        GameManager.instance.RestartScene();
    }

    void OnValidate()
    {
        timeLeft = totalTime;
        if (timerText == null)
        {
            Debug.LogWarning("Timer Text is not set!");
        }
        else
        {
            UpdateTimerText();
        }
    }
}
