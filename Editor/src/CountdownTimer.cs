using UnityEngine;

/// <summary>
/// A timer that activates after X-amount of time.
/// </summary>
internal class CountdownTimer
{
    /// <summary>
    /// Left public, so setting it directly skips the end time computed in Start.
    /// </summary>
    public bool IsRunning;
    float _endTime;
    public float Duration;

    public float EndTime
    {
        get
        {
            return _endTime;
        }
    }

    public CountdownTimer()
    {
    }
    /// <summary>
    /// Give this a timer that activates after X amount of time.
    /// </summary>
    /// <param name="inLength"></param>
    public CountdownTimer(float inLength)
    {
        this.Duration = inLength;
    }

    /// <summary>
    /// Call this to start the timer.
    /// </summary>
    public void Start()
    {
        IsRunning = true;
        // End time uses real time since startup, so it keeps counting when the game's time scale
        // is 0; a Duration of 2 started at 10.5 ends at 12.5.
        _endTime = GetRealTime() + Duration;

    }

    /// <summary>
    /// Call this to see if the timer has finished.
    /// Once it reports finished, the timer stops.
    /// </summary>
    /// <returns></returns>
    public bool IsFinished()
    {
        // A timer that was never started, or was reset, never reports finished.
        if (!IsRunning)
        {
            return false;
        }
        else if (GetRealTime() >= _endTime)
        {
            // Finishing stops the timer, so only the first check after the end time returns true
            // until Start is called again.
            IsRunning = false;
            return true;
        }
        return false;
    }

    public void Reset()
    {
        IsRunning = false;
        _endTime = 0;
    }

    /// <summary>
    /// A new duration only applies at the next Start; a running timer keeps its end time.
    /// </summary>
    public void SetDuration(float a)
    {
        Duration = a;
    }

    internal static float GetRealTime()
    {
        return Time.realtimeSinceStartup;
    }
}
