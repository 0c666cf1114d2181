using System;
using System.Collections;
using UnityEngine;

// The game's short animations, each a coroutine that moves, scales, turns or fades its object over its
// time. Blink runs while blinkRun is set; Fly and PopCoin stop early when their flag is cleared.
public class CAnimator : MonoBehaviour
{
    public bool flightRun;
    public bool popCoinRun;
    public bool blinkRun;
    public bool attractRun;

    public float _RotateCoinTime = 1f;
    public float _PopCoinTime = 0.4f;
    public float _PopProgressLevelTime = 0.6f;
    public float _AttractTime = 3f;
    public float _PopTime = 0.3f;

    public void Attract(GameObject obj)
    {
        attractRun = true;
        StartCoroutine(Animate(_AttractTime, () => true, t => obj.transform.localScale = Vector3.one * Pulse(t * 3), () => attractRun = false));
    }

    public void Blink(FUISpriteBase sprite)
    {
        blinkRun = true;
        StopCoroutine("BlinkSprite");
        StartCoroutine("BlinkSprite", sprite);
    }

    public void Wiggle(GameObject obj)
    {
        StartCoroutine(Animate(_PopTime, () => true, t => obj.transform.localRotation = Quaternion.Euler(0, 0, 10 * (float)Math.Sin(4 * Math.PI * t))));
    }

    public void PopIcon(GameObject obj)
    {
        StartCoroutine(Animate(_PopTime, () => true, t => obj.transform.localScale = Vector3.one * Pulse(t)));
    }

    public void RotateCoin(GameObject obj)
    {
        StartCoroutine(Animate(_RotateCoinTime, () => true, t => obj.transform.localRotation = Quaternion.Euler(0, 720 * t, 0)));
    }

    public void Fly(GameObject obj, GameObject target, float time)
    {
        flightRun = true;
        StartCoroutine(Move(obj, target, time, () => flightRun));
    }

    public void Resize(GameObject obj, float scale, float time)
    {
        float from = obj.transform.localScale.x;
        StartCoroutine(Animate(time, () => true, t => obj.transform.localScale = Vector3.one * (from + (scale - from) * t)));
    }

    public void PopCoin(GameObject obj)
    {
        popCoinRun = true;
        StartCoroutine(Animate(_PopCoinTime, () => popCoinRun, t => obj.transform.localScale = Vector3.one * Pulse(t), () => popCoinRun = false));
    }

    public void PopProgress(GameObject obj)
    {
        StartCoroutine(Animate(_PopProgressLevelTime, () => true, t => obj.transform.localScale = Vector3.one * Pulse(t)));
    }

    // Moves obj onto target over the time, while running() holds.
    internal static IEnumerator Move(GameObject obj, GameObject target, float time, Func<bool> running)
    {
        Vector3 from = obj.transform.position;
        return Animate(time, running, t => obj.transform.position = from + (target.transform.position - from) * t);
    }

    private IEnumerator BlinkSprite(FUISpriteBase sprite)
    {
        return Animate(float.MaxValue, () => blinkRun, t => sprite.ChangeColor(sprite._Color.WithAlpha((int)(Time.time / _PopTime) % 2 == 0 ? 1 : 0.3f)),
            () => sprite.ChangeColor(sprite._Color.WithAlpha(1)));
    }

    // Calls step with the share of the time gone, each frame while running() holds, and with 1 at the end.
    internal static IEnumerator Animate(float time, Func<bool> running, Action<float> step, Action done = null)
    {
        float start = Time.time;
        while (Time.time - start < time && running())
        {
            step((Time.time - start) / time);
            yield return null;
        }
        if (running())
        {
            step(1);
        }
        if (done != null)
        {
            done();
        }
    }

    // 1 at whole numbers and 1.2 halfway between them.
    private static float Pulse(float t)
    {
        return 1 + 0.2f * (float)Math.Abs(Math.Sin(Math.PI * t));
    }
}
