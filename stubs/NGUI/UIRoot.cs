// Stand-in for NGUI's UIRoot: the top of the interface, scaled to a fixed height on every screen.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}
