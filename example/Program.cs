// The example host: does Unity's part in loading the first scene and running it, and no more.
// Its data folder (persistent/ beside the program) stays between runs, as a device's does.
using UnityEngine;

class Program
{
    static void SendToAll(string methodName, object value = null)
    {
        foreach (GameObject go in GameObject.scene.ToArray())
        {
            go.SendMessage(methodName, value);
        }
    }

    static void Main(string[] buttons)
    {
        new GameObject("ApplicationStatistics").AddComponent<ApplicationStatistics>();
        new GameObject("MonetizationListener").AddComponent<MonetizationListener>();
        new GameObject("APvDZ_Start").AddComponent<APvDZ_Start>();
        new GameObject("MonetizationPluginTest").AddComponent<MonetizationPluginTest>();
        new GameObject("vadim").AddComponent<vadim>();

        SendToAll("Start");
        SendToAll("OnGUI");
        foreach (string button in buttons)
        {
            GUI.pressedButton = button;
            SendToAll("OnGUI");
        }
        GUI.pressedButton = null;

        SendToAll("OnApplicationPause", true);
        SendToAll("OnApplicationQuit");
        PlayerPrefs.Save();
        foreach (GameObject go in GameObject.scene.ToArray())
        {
            Object.Destroy(go);
        }
    }
}
