/*
 * A lazily created singleton that turns per-frame Update calls into at most one secondEvent per
 * frame, passing the whole second reached.
 */
using System;
using UnityEngine;

/// <summary>
/// Raises secondEvent once each time a new whole second of Time.time begins.
/// </summary>
public class Oscillator : MonoBehaviour
{
    private static Oscillator _instance;
    /// <summary>
    /// This starts at 0, so nothing fires during the first second. Frames at 0.9 and 1.1 raise
    /// secondEvent(1) once.
    /// </summary>
    private int _lastSecond;

    public event Action<int> secondEvent;

    public static Oscillator Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject { name = "Oscillator" }.AddComponent<Oscillator>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Checks for the instance without creating it, unlike Instance.
    /// </summary>
    public static bool IsAvailable
    {
        get
        {
            return _instance != null;
        }
    }

    protected void Update()
    {
        int second = (int)Time.time;
        // Skipped seconds are not replayed: a jump from 1.5 to 3.2 raises only 3.
        if (second != _lastSecond)
        {
            _lastSecond = second;
            if (secondEvent != null)
            {
                secondEvent(second);
            }
        }
    }
}
