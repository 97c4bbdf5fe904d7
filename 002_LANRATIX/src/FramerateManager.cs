using System.Collections.Generic;
using System.Linq;

// Keeps the run speeds that parts of the app ask for: the app runs at the fastest one asked for, and idles when none is.
// Each request is released by the token it was given.
public class FramerateManager : Singleton<FramerateManager>
{
    public enum ApplicationRunSpeed
    {
        Idle,
        Realtime,
    }

    private readonly Dictionary<int, ApplicationRunSpeed> requests = new Dictionary<int, ApplicationRunSpeed>();
    private int nextToken;
    private ApplicationRunSpeed runSpeed = ApplicationRunSpeed.Idle;

    public int RequestRunSpeed(ApplicationRunSpeed speed)
    {
        int token = nextToken++;
        requests[token] = speed;
        UpdateRunSpeed();
        return token;
    }

    public void ReleaseRunSpeed(int token)
    {
        if (requests.Remove(token))
        {
            UpdateRunSpeed();
        }
    }

    public void ReleaseAllRunSpeedRequests()
    {
        requests.Clear();
        UpdateRunSpeed();
    }

    // The stand-in engine runs fixed frames and has no frame-rate setting to hand the speed to
    private void UpdateRunSpeed()
    {
        runSpeed = requests.Count == 0 ? ApplicationRunSpeed.Idle : requests.Values.Max();
    }
}
