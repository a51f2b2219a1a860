/*
 * Moves its GameObject's local position in a straight line to a requested point over a one-second
 * coroutine, started through ChangePoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimLerp : MonoBehaviour
{
    public void ChangePoint(Vector2 p)
    {
        StartCoroutine(LerpPosition(p, 1));
    }
    IEnumerator LerpPosition(Vector2 targetPos, float duration)
    {
        float t = 0f;
        Vector2 StartPos = transform.localPosition;
        while (t < duration)
        {

            transform.localPosition = Vector2.Lerp(StartPos, targetPos, t / duration);
            t += Time.deltaTime;
            yield return null;
        }
        // Snaps exactly onto the target, since the last loop step stops short of t reaching
        // duration.
        transform.localPosition = targetPos;
    }
}
