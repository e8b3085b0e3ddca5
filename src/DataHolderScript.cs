using System.Collections.Generic;
using UnityEngine;

public class DataHolderScript : MonoBehaviour
{
    public static DataHolderScript Instance;
    public List<int> weaonHolder = new List<int> { 0 };

    void Awake()
    {
        // One copy lives across scene loads; a later duplicate removes itself.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
