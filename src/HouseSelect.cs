using UnityEngine;
using UnityEngine.EventSystems;


public class HouseSelect : MonoBehaviour
{
    public int houseNum;
    private Vector3 touchPos;

    private void OnMouseDown()
    {
        // A press that starts on UI leaves touchPos out of reach, so its release is no tap.
        touchPos = Vector3.positiveInfinity;
        if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.IsPointerOverGameObject(0) || EventSystem.current.IsPointerOverGameObject(1))
            return;
        touchPos = Input.mousePosition;
    }

    private void OnMouseUp()
    {
        // Opens the unlock popup only for a tap that moved less than 10 pixels, not for a drag.
        if (Vector3.Distance(touchPos, Input.mousePosition) < 10)
        {
            UIManager.instance.panel_PopupUnlock.SetActive(true);
            UIManager.instance.panel_PopupUnlock.GetComponent<UnlockPopup>().Set(0, houseNum);
        }
    }
}
