/*
 * Exposes a stopwatch through ITimeTracker: Update adds frame time to timer while startTimer is
 * set, and the getters return that timer, the recorded response time and the indicator. RecordTime
 * copies the running timer as the response time.
 */
using UnityEngine;
public interface ITimeTracker{
    bool HasTimeStarted ();
    float ResponseTime ();
    float GetCurrentTimer();
    float GetIndicator();


}
public class TimeTracker : MonoBehaviour,ITimeTracker {
    private bool startTimer;
    private float recordedResponseTime;
    private float timer;
    private float signal;
    private float indicator;

    public bool HasTimeStarted () {
        return startTimer;
    }

    public float ResponseTime ()
    {
        return recordedResponseTime;
    }

    public float GetCurrentTimer()
    {
        return timer;
    }

    public float GetIndicator()
    {
        return indicator;
    }

    private float RecordTime()
    {
        recordedResponseTime = timer;
        return recordedResponseTime;
    }

    void Update()
    {
        if(startTimer)
        {
            timer += Time.deltaTime;
        }
    }
}
