using UnityEngine;

public class Data
{
    // Records the remove-ads purchase only when the store's billing answers that it is paid.
    public static void RemoveAdsPurchased()
    {
        if (Billing.IsPaid("removeads"))
        {
            PlayerPrefs.SetInt("removeads", 1);
        }
    }
}
