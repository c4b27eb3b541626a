/*
 * Builds a feed of posts from the saved "Hipstagram" string. Posts are split by '|' and each
 * post's fields by ','; the first field is a picture key and the rest are nickname/comment pairs.
 * Picture keys are looked up in dicPicture, which SetDictionary fills from the sprite arrays.
 * Awake builds the dictionary only if it is still null, then fills the feed.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Hipstagram : MonoBehaviour
{
    public GameObject prefSlotHipstagram;
    public GameObject prefSlotHipstagramComment;

    public RectTransform rtContent;

    public Sprite[] arrAddCrew;
    public Sprite[] arrHouseUpgrade;
    public Sprite[] arrStageUpgrade;
    public HipstagramSprite[] arrHouseUpgrade2;

    public Dictionary<string, Sprite> dicPicture;

    private void Awake()
    {
        if (dicPicture == null)
        {
            SetDictionary();
        }

        SetHipstagram();
    }

    public void SetDictionary()
    {
        // Keys are AddCrew{i}, HouseUpgrade{i} and StageUpgrade{i} by array index, plus each
        // arrHouseUpgrade2 entry's own name; Dictionary.Add throws if two entries share a key.
        dicPicture = new Dictionary<string, Sprite>();

        for (int i = 0; i < arrAddCrew.Length; i++)
        {
            dicPicture.Add(string.Format("AddCrew{0}", i), arrAddCrew[i]);
        }

        for (int i = 0; i < arrHouseUpgrade.Length; i++)
        {
            dicPicture.Add(string.Format("HouseUpgrade{0}", i), arrHouseUpgrade[i]);
        }

        for (int i = 0; i < arrStageUpgrade.Length; i++)
        {
            dicPicture.Add(string.Format("StageUpgrade{0}", i), arrStageUpgrade[i]);
        }

        for (int i = 0; i < arrHouseUpgrade2.Length; i++)
        {
            dicPicture.Add(arrHouseUpgrade2[i].name, arrHouseUpgrade2[i].sprite);
        }
    }

    /// <summary>
    /// Content height is 1200 per post plus 30 for each gap, including both ends: 2 posts give 2400
    /// + 90 = 2490.
    /// </summary>
    public void SetHipstagram()
    {
        // 게시글 세팅
        string newHipstagram = ObscuredPrefs.GetString("Hipstagram", string.Empty);

        // 게시글이 없으면 그냥 빠져나간다
        if (string.IsNullOrEmpty(newHipstagram))
        {
            return;
        }

        // 게시글을 | 별로 쪼갠다
        string[] arrNewHipstagram = newHipstagram.Split('|');

        // 게시글 갯수가 같으면 그냥 빠져나간다
        if (arrNewHipstagram.Length == rtContent.childCount)
        {
            // When the counts differ, only posts past the current child count are created below,
            // so existing children stand for the first posts: 3 children and 5 posts adds posts 3
            // and 4.
            return;
        }

        // 게시글을 반복해서 추가한다
        for (int i = rtContent.childCount; i < arrNewHipstagram.Length; i++)
        {
            // 생성
            GameObject go = Instantiate(prefSlotHipstagram, rtContent);
            Slot_Hipstagram sh = go.GetComponent<Slot_Hipstagram>();

            // 쪼갠다
            string[] arrNewSlotHipstagram = arrNewHipstagram[i].Split(',');

            // 슬롯에 적용할 리스트
            sh.SetPicture(dicPicture[arrNewSlotHipstagram[0]]);

            // 댓글 추가
            for (int j = 1; j < arrNewSlotHipstagram.Length; j += 2)
            {
                // Fields from index 1 on are read two at a time as nickname, then comment, so
                // "AddCrew0,nick,hi" gives one comment by nick.
                sh.SetComment(arrNewSlotHipstagram[j], arrNewSlotHipstagram[j + 1]);
            }
        }

        // 사이즈 조절
        rtContent.sizeDelta = new Vector2(0, 1200 * arrNewHipstagram.Length + 30 * (arrNewHipstagram.Length + 1));
    }
}
