/*
 * Pans and zooms an orthographic camera over the houses by drag and pinch, keeping it inside
 * bounds that widen or narrow with the zoom. Every pan or zoom ends in SetClampPosition, which
 * blends two sets of bounds by the same size factor used for pan speed. Two coroutines move the
 * camera to a house. One takes about a second and also settles the size at 5; the other takes
 * three seconds to reach the next house, zooming out and back in, then calls SetMenuSlots(3).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Camera))]
public class HouseCameraController : MonoBehaviour
{
    public Camera cam;
    public float sizeScaleDelta = 0.1f;
    public float minOrthoSize = 5;
    public float maxOrthoSize = 10;

    public float[] minCameraPosX;
    public float[] maxCameraPosX;
    public float[] minCameraPosY;
    public float[] maxCameraPosY;

    public float[] minCameraPosX2;
    public float[] maxCameraPosX2;
    public float[] minCameraPosY2;
    public float[] maxCameraPosY2;

    private float initTouchDis;
    private Vector2 initTouchPos;
    private bool isZooming;

    private void OnEnable()
    {
        SetClampPosition();
    }

    private void Update()
    {
        if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.IsPointerOverGameObject(0) || EventSystem.current.IsPointerOverGameObject(1))
            return;

        if (Input.GetMouseButtonDown(0))
        {
            initTouchPos = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // The delta is start minus current, so the camera moves opposite the drag; it is
            // measured again each frame from the last position.
            Vector3 delta = (Vector3)initTouchPos - Input.mousePosition;

            // Pan speed per pixel rises with size: 0.0045 at size 5 and 0.02 at 24. At size 10, t
            // = 5/19 ≈ 0.26, which gives about 0.0086.
            delta *= Mathf.Lerp(0.0045f, 0.02f, (cam.orthographicSize - 5) / 19);

            cam.transform.Translate(delta);

            SetClampPosition();

            initTouchPos = Input.mousePosition;
        }

        // A second touch counts as mouse button 1, and it is read through GetTouch, so zooming
        // starts only when two touches are present.
        if (Input.GetMouseButtonDown(1) && Input.touchCount > 1)
        {
            isZooming = true;
            initTouchDis = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
        }
        else if (Input.GetMouseButtonUp(1))
        {
            isZooming = false;
        }

        if (isZooming)
        {
            float curTouchDis = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            // Fingers moving apart give a negative change and a smaller size, so the view zooms
            // in; 20 pixels change the size by 1.
            Zoom(initTouchDis - curTouchDis);
            initTouchDis = curTouchDis;
        }
    }

    public void Zoom(bool isZoomIn)
    {
        float orthoSize = cam.orthographicSize;
        orthoSize += isZoomIn ? -sizeScaleDelta : sizeScaleDelta;
        cam.orthographicSize = Mathf.Clamp(orthoSize, minOrthoSize, maxOrthoSize);

        SetClampPosition();
    }

    public void Zoom(float dis)
    {
        float orthoSize = cam.orthographicSize;

        cam.orthographicSize = Mathf.Clamp(orthoSize + dis * 0.05f, minOrthoSize, maxOrthoSize);

        SetClampPosition();
    }

    public void SetMinMax()
    {
        minOrthoSize = 5;
        maxOrthoSize = 12;
    }

    public void SetClampPosition()
    {
        Vector3 pos = cam.transform.position;

        // Lerp clamps t to 0–1, so size 5 uses the first bounds and sizes at or above 24 use the
        // second bounds fully.
        float t = (cam.orthographicSize - 5) / 19;

        float minX = Mathf.Lerp(minCameraPosX[0], minCameraPosX2[0], t);
        float maxX = Mathf.Lerp(maxCameraPosX[0], maxCameraPosX2[0], t);
        float minY = Mathf.Lerp(minCameraPosY[0], minCameraPosY2[0], t);
        float maxY = Mathf.Lerp(maxCameraPosY[0], maxCameraPosY2[0], t);

        pos.x = Mathf.Clamp(pos.x, minX, maxX);
        pos.y = Mathf.Clamp(pos.y, minY, maxY);

        cam.transform.position = pos;
    }

    public void MovePosition(Vector3 target)
    {
        // Cancels any running camera move on this component before starting the new one.
        StopAllCoroutines();
        StartCoroutine(MovePositionCoroutine(target));
    }

    IEnumerator MovePositionCoroutine(Vector3 target)
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            // Lerps from the current position with a growing t, so the motion eases out and ends
            // after about one second, then snaps to the target.
            transform.position = Vector3.Lerp(transform.position, target, t);
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, 5, t);

            yield return null;
        }
        transform.position = target;
        cam.orthographicSize = 5;
    }

    public void MovePositionNextHouse(Vector3 target)
    {
        StartCoroutine(MovePositionNextHouseCoroutine(target));
    }

    IEnumerator MovePositionNextHouseCoroutine(Vector3 target)
    {
        Vector3 originPos = transform.position;
        // Ends 3 units below the target, at z −10.
        Vector3 targetPos = new Vector3(target.x, target.y - 3, -10);

        float t = 0;
        while (t < 3)
        {
            transform.position = Vector3.Lerp(originPos, targetPos, t / 3);

            if (t < 1.5f)
            {
                // Size eases toward 17 in the first 1.5 seconds and toward 7 in the last 1.5, then
                // is set to exactly 7.
                cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, 17, t / 1.5f * Time.deltaTime * 2);
            }
            else
            {
                cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, 7, (t - 1.5f) / 1.5f * Time.deltaTime * 2);
            }

            t += Time.deltaTime;
            yield return null;
        }
        transform.position = targetPos;
        cam.orthographicSize = 7;

        yield return new WaitForSeconds(1.0f);
        UIManager.instance.SetMenuSlots(3);
    }
}
