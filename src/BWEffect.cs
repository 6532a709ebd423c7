/*
 * Camera post-processing pass that also runs in edit mode: at intensity zero the frame is copied
 * unchanged, otherwise it is drawn through the material with _bwBlend set to intensity.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BWEffect : MonoBehaviour
{
    public float intensity;
    public Material material;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (intensity == 0)
        {
            Graphics.Blit(source, destination);
            return;
        }

        material.SetFloat("_bwBlend", intensity);
        Graphics.Blit(source, destination, material);
    }
}
