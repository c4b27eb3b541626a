// Stand-in for the iTween tween library: MoveTo/MoveFrom move the object over the given time with a
// coroutine on an iTween component, as the library's own component does.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static void MoveTo(GameObject target, Vector3 position, float time) { Start(target, target.transform.position, position, time); }

    public static void MoveFrom(GameObject target, Vector3 position, float time) { Start(target, position, target.transform.position, time); }

    static void Start(GameObject target, Vector3 from, Vector3 to, float time)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.StopAllCoroutines();
        target.transform.position = from;
        tween.StartCoroutine(tween.Move(from, to, time));
    }

    IEnumerator Move(Vector3 from, Vector3 to, float time)
    {
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, to, t / time);
            yield return null;
        }
        transform.position = to;
    }
}
