using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the object it sits on (the board camera) around its local position, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    /// <summary>
    /// Each frame for duration seconds the object is moved up to magnitude away from where it
    /// started on x and y; at the end it is back where it started.
    /// </summary>
    public IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;
            transform.localPosition = new Vector3(originalPos.x + x, originalPos.y + y, originalPos.z);

            elapsed += Time.deltaTime;
            yield return null;
        }

        transform.localPosition = originalPos;
    }
}
