using UnityEngine;

/// <summary>
/// An enemy with a plate on the level; GetCount counts the live ones.
/// </summary>
public class PlateEnemy : MonoBehaviour {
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
