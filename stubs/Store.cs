// Stand-in for the app store (IapManager) and its SDK event type (Percent.Event.BoolEvent). There is
// no store here: prices are empty, every purchase answers unpaid and a restore restores nothing.
// Only a test's own call (answerPaid, internal to the tests) makes it answer paid.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;

[assembly: InternalsVisibleTo("Tests")]

namespace Percent.Event
{
    public class BoolEvent : UnityEvent<bool> { }
}

public class IapManager
{
    public static IapManager Instance { get; } = new IapManager();

    internal bool answerPaid;
    internal readonly Dictionary<int, Percent.Event.BoolEvent> owned = new Dictionary<int, Percent.Event.BoolEvent>();

    public string GetProductPrice(string productId) { return string.Empty; }

    public void buy(int index, Percent.Event.BoolEvent result)
    {
        Debug.Log("Store: buy product " + index + (answerPaid ? ": paid" : ": unpaid"));
        if (answerPaid && index < 4) owned[index] = result;
        result.Invoke(answerPaid);
    }

    /// <summary>Answers again, as paid, the one-time products that this store took payment for.</summary>
    public void RestorePurchases()
    {
        Debug.Log("Store: restore " + owned.Count + " purchase(s)");
        foreach (var result in owned.Values) result.Invoke(true);
    }
}
