/*
 * Pooled falling money that returns itself to the pool three seconds after activation, or splits
 * into two spinning pieces when sliced.
 */
using UnityEngine;

public class DropMoney : MonoBehaviour
{
    public Rigidbody rb;

    void OnEnable()
    {
        rb.velocity = Vector3.zero;
        // Clears a timer left from an earlier activation, so a reused object gets a full three
        // seconds.
        CancelInvoke("Deactive");
        Invoke("Deactive", 3);

        rb.AddTorque(Random.Range(-10f, 10f), Random.Range(-10f, 10f), Random.Range(-10f, 10f));
    }

    public void Deactive()
    {
        PoolManager.instance.DeactivateObject("DropMoney", gameObject.name);
    }

    public void Slice()
    {
        Transform obj = PoolManager.instance.ActivateObject("SlicedDropMoney", transform.position, null);
        // The two halves fly apart along x, one left and one right, each at 8 to 16 units, with an
        // upward push of 5.
        obj.GetComponent<Rigidbody>().AddForce(-Random.Range(8.0f, 16.0f), 5, 0);
        obj.GetComponent<Rigidbody>().AddTorque(Random.Range(-100f, 100f), Random.Range(-100f, 100f), Random.Range(-100f, 100f));

        obj = PoolManager.instance.ActivateObject("SlicedDropMoney", transform.position, null);
        obj.GetComponent<Rigidbody>().AddForce(Random.Range(8.0f, 16.0f), 5, 0);
        obj.GetComponent<Rigidbody>().AddTorque(Random.Range(-100f, 100f), Random.Range(-100f, 100f), Random.Range(-100f, 100f));

        PoolManager.instance.DeactivateObject("DropMoney", gameObject.name);
    }
}
