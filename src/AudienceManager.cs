/*
 * Shows a crowd whose size follows a level and a fraction. At start each level root's children are
 * cached and ordered by height, highest first. SetAudience then shows every level up to the given
 * one, fills lower levels completely, and turns on only the leading share of the current level's
 * members.
 */
using UnityEngine;

public class AudienceManager : MonoBehaviour
{
    public static AudienceManager instance;

    public Transform[] arrTS_Level;
    private Transform[][] arrTS_Audience;

    /// <summary>
    /// Keeps the first instance as the shared one; a later copy leaves it unchanged.
    /// </summary>
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        arrTS_Audience = new Transform[arrTS_Level.Length][];

        for (int i = 0; i < arrTS_Level.Length; i++)
        {
            arrTS_Audience[i] = new Transform[arrTS_Level[i].childCount];

            for (int j = 0; j < arrTS_Level[i].childCount; j++)
            {
                arrTS_Audience[i][j] = arrTS_Level[i].GetChild(j);
            }

            Sort(arrTS_Audience[i]);
        }
    }

    /// <summary>
    /// Swap sort into descending y, so index 0 is the highest member and the first one SetAudience
    /// turns on.
    /// </summary>
    void Sort(Transform[] arr)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            for (int j = i + 1; j < arr.Length; j++)
            {
                if (arr[i].position.y < arr[j].position.y)
                {
                    Transform temp = arr[i];
                    arr[i] = arr[j];
                    arr[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Example: level 2, percent 0.5, ten members in level 2: j/10 &lt; 0.5 holds for j 0 to 4, so
    /// five show. Levels 0 and 1 show fully and higher levels are hidden.
    /// </summary>
    public void SetAudience(int level, float percent)
    {
        level = Mathf.Clamp(level, 0, 9);

        for (int i = 0; i < arrTS_Level.Length; i++)
        {
            arrTS_Level[i].gameObject.SetActive(i <= level);
            if (i == level)
            {
                for (int j = 0; j < arrTS_Audience[i].Length; j++)
                {
                    arrTS_Audience[i][j].gameObject.SetActive((float)j / arrTS_Audience[i].Length < percent);
                }
            }
            else
            {
                for (int j = 0; j < arrTS_Audience[i].Length; j++)
                {
                    arrTS_Audience[i][j].gameObject.SetActive(i < level);
                }
            }
        }
    }
}
