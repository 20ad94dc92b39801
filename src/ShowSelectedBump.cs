/*
 * Tints every skinned mesh under this object with outterColor on Start, then registers itself as
 * the outliner of the CharacterBehavior on the same object.
 */
using UnityEngine;

public class ShowSelectedBump : MonoBehaviour
{
    public Shader selectedShader;
    public Color outterColor;
    Shader myShader;

    private SkinnedMeshRenderer[] sRenderer;
    private bool Selected;

    void Start()
    {
        SetSkin();

        CharacterBehavior Character = GetComponent<CharacterBehavior>();
        Character._outliner = this;
    }

    public void SetSkin()
    {
        sRenderer = GetComponentsInChildren<SkinnedMeshRenderer>();

        foreach (var smr in sRenderer)
        {
            // Reading .material gives each renderer its own material copy, so the tint leaves
            // shared materials unchanged.
            smr.material.color = outterColor;
        }
    }

    void Update()
    {
    }
}
