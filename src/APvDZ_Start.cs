using UnityEngine;

/// <summary>
/// Held by the first scene: starts the progress with its services, and the monetization plugin.
/// </summary>
public class APvDZ_Start : MonoBehaviour {
    void Awake() {
        APvDZ_Progress.Init();
        MonetizationPlugin.Init(APvDZ_Platform.promotionId);
    }
}
