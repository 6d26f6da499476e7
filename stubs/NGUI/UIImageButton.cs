// Stand-in for NGUI's UIImageButton: a button that swaps its sprite when hovered or pressed. The game only
// holds a reference to one, so the type is all there is.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
}
