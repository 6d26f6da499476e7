// Stand-in for NGUI's UICamera, the touch screen: scenes put one on the interface camera, and the host side
// (the console start and the tests) taps objects by name through its static methods. The game never calls it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The active object of that name (one with an enabled collider first, as only those take touches; one whose
    /// collider is disabled takes none), or null.
    /// </summary>
    public static GameObject FindTarget(string name)
    {
        GameObject found = null;
        foreach (GameObject go in EngineHost.LiveObjects())
        {
            if (go.name != name || !go.activeInHierarchy) continue;
            Collider c = go.GetComponent<Collider>();
            if (c != null && c.enabled) return go;
            if (found == null && c == null) found = go;
        }
        return found;
    }

    /// <summary>Sends OnPress(pressed) to the object's components.</summary>
    public static void Press(GameObject go, bool pressed)
    {
        if (go != null) go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Sends OnClick() to the object's components.</summary>
    public static void Click(GameObject go)
    {
        if (go != null) go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A finger down and up on the active object of that name, then a click; false when there is none.</summary>
    public static bool Tap(string name)
    {
        GameObject go = FindTarget(name);
        if (go == null) return false;
        Press(go, true);
        Press(go, false);
        Click(go);
        return true;
    }
}
