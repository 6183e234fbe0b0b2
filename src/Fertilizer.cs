using UnityEngine;

/// <summary>
/// A fertilizer bag on the level; GetCount counts the live ones.
/// </summary>
public class Fertilizer : MonoBehaviour {
    static int _count = 0;

    void Awake() {
        _count++;
    }

    void OnDestroy() {
        _count--;
    }

    public static int GetCount() {
        return _count;
    }
}
