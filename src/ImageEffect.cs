using UnityEngine;

[ExecuteInEditMode]
public class ImageEffect : MonoBehaviour
{
    public Material EffectMaterial;
    [Range(0, 10)]
    public int Iterations;
    
    /// <summary>
    /// Applies the material Iterations times, ping-ponging temporaries. With 0 iterations the frame
    /// is copied unchanged.
    /// </summary>
    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        RenderTexture rt1;

        //First we copy the source texture into a temporary RT
        rt1 = RenderTexture.GetTemporary(src.width, src.height);
        Graphics.Blit(src, rt1);

        for (int i = 0; i < Iterations; ++i)
        {
            //Then we create a new temporary RT that we can write the effect after the previous ones, this helps avoid artifacts
            RenderTexture rt2 = RenderTexture.GetTemporary(rt1.width, rt1.height);
            Graphics.Blit(rt1, rt2, EffectMaterial);

            //We clear the previous version of the texture before putting the updated one instead, avoids memory leak
            RenderTexture.ReleaseTemporary(rt1);
            rt1 = rt2;
        }

        //In the end we can blit the result on the destination RT
        Graphics.Blit(rt1, dst);
        RenderTexture.ReleaseTemporary(rt1);
    }
}
