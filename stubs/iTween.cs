// Stand-in for the iTween animation library: RotateBy alone, turning an object over the frames of its time.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 degrees;
    float duration, elapsed;

    /// <summary>Turns the object by amount times 360 degrees about each axis, spread over time seconds.</summary>
    public static void RotateBy(GameObject target, Vector3 amount, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.degrees = amount * 360;
        tween.duration = time;
    }

    void Update()
    {
        float step = Math.Min(Time.deltaTime, duration - elapsed);
        transform.Rotate(degrees * (step / duration));
        elapsed += step;
        if (elapsed >= duration) Destroy(this);
    }
}
