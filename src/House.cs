/*
 * Sets how one house looks from the saved house level and per-slot upgrade levels, and lets taps
 * toggle its outside view. SetUpgrade compares the given level with houseNum to pick the locked,
 * next-to-unlock or unlocked look. It then shows each upgrade slot and its child pieces from
 * ObscuredPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class House : MonoBehaviour
{
    public int houseNum;

    public GameObject outside;
    public GameObject outside_Lock;
    public GameObject outline;
    public GameObject lockimage;
    public GameObject inside;

    public GameObject[] arrUpgrade;
    private Vector3 touchDownPos;

    private void Update()
    {
        if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.IsPointerOverGameObject(0) || EventSystem.current.IsPointerOverGameObject(1))
            return;
        if (Input.GetMouseButtonDown(0))
        {
            touchDownPos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Any short tap anywhere on screen, moving under 10 pixels, toggles this house once it
            // is unlocked, since no hit test is made.
            if (Vector3.Distance(touchDownPos, Input.mousePosition) < 10 && ObscuredPrefs.GetInt("HouseLevel", 0) >= houseNum)
            {
                SetOutside(!outside.activeSelf);
            }
        }
    }

    public void SetOutside(bool showOutside)
    {
        if (ObscuredPrefs.GetInt("HouseLevel", 0) >= houseNum)
        {
            outside.SetActive(showOutside);
            outline.SetActive(showOutside);
        }
    }

    public void SetUpgrade(int houseLevel)
    {
        if (outside_Lock != null)
        {
            // houseNum equal to level + 1 is the next house to unlock, drawn as a gray locked
            // sprite with an orange outline and a lock icon.
            if (houseLevel + 1 == houseNum)
            {
                outside.SetActive(false);
                outside_Lock.SetActive(true);
                outside_Lock.GetComponent<SpriteRenderer>().color = Color.gray;
                outline.SetActive(true);
                outline.GetComponent<SpriteRenderer>().color = new Color(1f, 0.69f, 0.02f);
                lockimage.SetActive(true);
            }
            else if (houseLevel + 1 < houseNum)
            {
                outside.SetActive(true);
                outside.GetComponent<SpriteRenderer>().color = Color.gray;
                outside_Lock.SetActive(false);
                outline.SetActive(false);
                lockimage.SetActive(false);
            }
            else
            {
                outside.SetActive(true);
                outside.GetComponent<SpriteRenderer>().color = Color.white;
                outside_Lock.SetActive(false);
                outline.SetActive(true);
                outline.GetComponent<SpriteRenderer>().color = Color.white;
                lockimage.SetActive(false);
            }

            if (houseNum == 4)
            {
                inside.SetActive(houseLevel >= houseNum);
                arrUpgrade[4].SetActive(houseLevel >= houseNum);
            }
        }

        for (int i = 0; i < arrUpgrade.Length; i++)
        {
            // The key combines the house and slot index and defaults to 0 for slots never
            // upgraded.
            int level = ObscuredPrefs.GetInt(string.Format("House{0}_Slot{1}UpgradeLevel", houseNum, i), 0);
            arrUpgrade[i].SetActive(level >= 1);

            for (int j = 0; j < arrUpgrade[i].transform.childCount; j++)
            {
                // A saved level of 3 shows the slot and its first two children; level 1 shows the
                // slot with none.
                arrUpgrade[i].transform.GetChild(j).gameObject.SetActive(j < level - 1);
            }
        }
    }
}
