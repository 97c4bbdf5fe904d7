using UnityEngine;

// Bounces an object up and down about where it stood: length is the height of a bounce, speed the bounces per second
public class Bouncer
{
    private readonly GameObject target;
    private readonly float length;
    private readonly float speed;
    private readonly Vector3 origin;

    public Bouncer(GameObject target, float length, float speed)
    {
        this.target = target;
        this.length = length;
        this.speed = speed;
        origin = target.transform.localPosition;
    }

    public void Update()
    {
        if (target == null || !target.activeInHierarchy)
        {
            return;
        }
        float height = length * Mathf.Abs(Mathf.Sin(Time.time * speed * Mathf.PI));
        target.transform.localPosition = origin + Vector3.up * height;
    }
}
