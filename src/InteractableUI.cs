/*
 * Gives the child sprite an outline material with a white color and size 1, and switches the
 * outline on or off through a per-renderer property block, leaving the shared material unchanged.
 */
using UnityEngine;

public class InteractableUI : MonoBehaviour
{
    private SpriteRenderer rend;

    private void Start()
    {
        rend = GetComponentInChildren<SpriteRenderer>();

        if(rend == null)
        {
            return;
        }

        rend.material = Resources.Load("Outline") as Material;

        MaterialPropertyBlock block = new MaterialPropertyBlock();
        rend.GetPropertyBlock(block);

        block.SetColor("_OutlineColor", Color.white);
        block.SetFloat("_OutlineSize", 1.0f);

        rend.SetPropertyBlock(block);

    }

    public void UpdateOutline(bool outline)
    {
        // The existing block is read first so the color and size set in Start are kept.
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        rend.GetPropertyBlock(block);
        block.SetFloat("_Outline", outline ? 1f : 0);

        rend.SetPropertyBlock(block);
    }
}
