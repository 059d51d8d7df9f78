using UnityEngine;

// Removes the short-lived animation objects the board creates.
public static class PrefabsFactory
{
    public static void Destroy(GameObject go, float delay = 0f)
    {
        Object.Destroy(go, delay);
    }
}
