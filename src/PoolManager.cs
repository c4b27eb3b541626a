/*
 * Keeps pools of inactive clones keyed by pool name. Awake builds the configured number of clones
 * for each PoolData entry under this object. ActivateObject hands out the first inactive clone,
 * growing the pool when none is free, and DeactivateObject switches one off again by its unique
 * name. Clones are never removed from their list; switching one off only makes it free for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PoolData 의 풀마다 비활성 복제본을 만들어 두고 꺼내 쓴다.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;

    public PoolData poolData;

    private Dictionary<string, List<GameObject>> dicPool = new Dictionary<string, List<GameObject>>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        for (int i = 0; i < poolData.listPool.Count; i++)
        {
            dicPool[poolData.listPool[i].name] = new List<GameObject>();
            for (int j = 0; j < poolData.listPool[i].count; j++)
            {
                AddObject(poolData.listPool[i]);
            }
        }
    }

    private GameObject AddObject(Pool pool)
    {
        GameObject go = Instantiate(pool.obj, transform);
        // 이름으로 다시 찾으므로 풀 안에서 겹치지 않게 번호를 붙인다
        go.name = string.Format("{0}_{1}", pool.name, dicPool[pool.name].Count);
        go.SetActive(false);
        dicPool[pool.name].Add(go);
        return go;
    }

    /// <summary>
    /// 비활성 복제본을 position 에 두고 켠다. 모두 사용중이면 하나 더 만든다. 없는 풀이면 null.
    /// </summary>
    public Transform ActivateObject(string name, Vector3 position, Transform parent = null)
    {
        List<GameObject> list;
        if (!dicPool.TryGetValue(name, out list))
        {
            return null;
        }

        GameObject go = list.Find(o => !o.activeSelf);
        if (go == null)
        {
            // Every clone is in use, so the pool grows past its configured count; the new clone
            // starts inactive and is switched on below.
            go = AddObject(poolData.listPool.Find(p => p.name == name));
        }

        if (parent != null)
        {
            // Without a parent argument the clone keeps whatever parent it last had; deactivating
            // never moves it back under this manager.
            go.transform.SetParent(parent);
        }
        go.transform.position = position;
        go.SetActive(true);
        return go.transform;
    }

    public void DeactivateObject(string pool, string objectName)
    {
        List<GameObject> list;
        if (!dicPool.TryGetValue(pool, out list))
        {
            return;
        }

        GameObject go = list.Find(o => o.name == objectName);
        if (go != null)
        {
            go.SetActive(false);
        }
    }
}
