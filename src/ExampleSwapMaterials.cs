using UnityEngine;

/// <summary>
/// The face materials a character's face renderer can swap to (slot 8 is the eating face).
/// </summary>
public class ExampleSwapMaterials : MonoBehaviour
{
    public Material[] materials;
}
