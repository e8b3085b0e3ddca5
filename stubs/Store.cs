// Stands in for the app store's in-app purchases: it answers on the next frame, and nothing is paid
// unless a test sets Paid. Restore answers what was bought while Paid.
using UnityEngine;

public static class AppStore
{
    public static bool Paid;
    static readonly HashSet<string> bought = new();

    public static void Purchase(string productId, Action<bool> done)
    {
        bool paid = Paid;
        if (paid)
            bought.Add(productId);
        Engine.Post(() => done(paid));
    }

    public static void Restore(Action<string[]> done)
    {
        string[] owned = Paid ? bought.ToArray() : new string[0];
        Engine.Post(() => done(owned));
    }
}
