/*
 * Measures elapsed time against Time.timeSinceLevelLoad, so readings are relative to the current
 * level.
 */
using UnityEngine;

public class Timer
{
    private bool m_Running;
    private float m_StartTime;
    private float m_StopTime;

    public void Start()
    {
        m_Running = true;
        m_StartTime = Time.timeSinceLevelLoad;
    }

    public void Stop()
    {
        // Duration is read while m_Running is still true, which captures the live elapsed time
        // before it is frozen.
        m_StopTime = Duration;
        m_Running = false;
    }

    public float Duration
    {
        get
        {
            return m_Running
                       ? Time.timeSinceLevelLoad - m_StartTime
                       : m_StopTime;
        }
    }
}
