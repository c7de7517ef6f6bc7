/*
 * Triggers a user report once the frame rate stays below MinimumFramerate for longer than
 * MaximumDurationInSeconds.
 */
using UnityEngine;

public class FramerateMonitor : UserReportingMonitor
{
    public float MaximumDurationInSeconds = 10f;
    public float MinimumFramerate = 15f;


    private float duration;

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        float framerate = 1f / deltaTime;
        if (framerate < this.MinimumFramerate)
        {
            this.duration += deltaTime;
        }
        else
        {
            // A single fast frame resets the count, so the slowdown must be unbroken.
            this.duration = 0f;
        }
        if (this.duration > this.MaximumDurationInSeconds)
        {
            // Resetting first means another report needs another full slow period.
            this.duration = 0f;
            this.Trigger();
        }
    }
}
