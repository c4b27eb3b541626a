/*
 * HipstagramSprite pairs a name with a sprite for Hipstagram's picture lookup. Slot_Hipstagram
 * shows one post's picture and adds one comment line per call, with the nickname in bold. It also
 * flips a like state that selects sprite 1 when liked and 0 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class HipstagramSprite
{
    public string name;
    public Sprite sprite;
}

public class Slot_Hipstagram : MonoBehaviour
{
    public TextMeshProUGUI text_Nickname;
    public Image image_Picture;
    public Image image_Like;
    public RectTransform trComment;
    public GameObject prefComment;

    public bool isLiked;
    public Image image_Button_Like;
    public Sprite[] arrSprite_Like;

    public void SetPicture(Sprite sp)
    {
        image_Picture.sprite = sp;
    }

    public void SetComment(string nick, string comment)
    {
        GameObject go = Instantiate(prefComment, trComment);
        go.GetComponent<TextMeshProUGUI>().text = string.Format("<b>{0}</b> {1}", nick, comment);
    }

    public void Click_Button_Like()
    {
        isLiked = !isLiked;

        image_Button_Like.sprite = arrSprite_Like[isLiked ? 1 : 0];
    }
}
