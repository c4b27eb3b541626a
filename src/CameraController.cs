/*
 * Shakes the camera around a fixed home position, with a strength that grows with zoom, and eases
 * the orthographic size toward a target.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour {

    public Camera cam;

    private Vector3 originPos;
    public float shakeRange = 0.1f;

    private void Awake ()
    {
        // Each shake returns here, so a camera moved after Awake snaps back when a shake ends.
        originPos = transform.position;
    }

    public void Shake (float range = 0.3f)
    {
        StartCoroutine (ShakeCoroutine (range));
    }

    IEnumerator ShakeCoroutine (float range)
    {
        float t = 0f;
        // Maps size 5 to 0.05 and 47.5 to 0.3, with Mathf.Lerp clamping outside that range; size
        // 26.25 gives 0.175.
        float range2 = Mathf.Lerp ( 0.05f , 0.3f , (cam.orthographicSize - 5f) / 42.5f); 

        while (t < 0.5f)
        {
            // The offset shrinks linearly to zero over 0.5 seconds, so at t = 0.25 it is half of
            // range2.
            transform.position = originPos + (Vector3)Random.insideUnitCircle * range2 * (1f - t * 2);
            t += Time.deltaTime;
            yield return null;
        }
        transform.position = originPos;
        yield break;
    }

    public void SetSize (float size , int followerLevel)
    {
        StartCoroutine (OrthoSizeCoroutine (size , followerLevel));
    }

    

    IEnumerator OrthoSizeCoroutine (float size , int followerLevel)
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime;
            // Each frame lerps from the current size with a growing t, which closes most of the
            // gap early; the target is reached once t passes 1.
            cam.orthographicSize = Mathf.Lerp (cam.orthographicSize , size , t);
            yield return null;
        }
        cam.orthographicSize = size;
    }
}
