using UnityEngine;

/// <summary>
/// On walls: whether PlayerStateController has the wall's mesh drawn.
/// </summary>
public class ShowMesh : MonoBehaviour
{
    public bool show = true;
}
