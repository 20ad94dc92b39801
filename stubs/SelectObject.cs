// Stand-in for the outline image effect: it keeps its settings; the renderer is not here.
using UnityEngine;

public class SelectObject : MonoBehaviour
{
    public int Iterations = 4;
    public Camera outterLineCamera;
}
