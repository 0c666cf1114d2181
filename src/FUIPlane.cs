using UnityEngine;

// A textured plane tinted with _Color; CreateMesh builds it again with the colour.
[RequireComponent(typeof(Renderer))]
public class FUIPlane : MonoBehaviour
{
    public Color _Color = Color.white;

    public void CreateMesh()
    {
        GetComponent<Renderer>().material.color = _Color;
    }
}
