// Stand-in for the Standard Assets image effects: the post-effect bases and the grayscale effect (they draw nothing).
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
    protected bool isSupported = true;

    public virtual bool CheckResources()
    {
        return isSupported;
    }

    protected bool CheckSupport(bool needDepth)
    {
        isSupported = true;
        return isSupported;
    }

    /// <summary>
    /// Returns the material when it already uses the shader, otherwise a new one; no shader marks
    /// the effect unsupported.
    /// </summary>
    protected Material CheckShaderAndCreateMaterial(Shader shader, Material material)
    {
        if (shader == null)
        {
            isSupported = false;
            return null;
        }
        if (material != null && material.shader == shader)
        {
            return material;
        }
        return new Material(shader);
    }

    protected void ReportAutoDisable()
    {
        Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
    }
}

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
}

public class GrayscaleEffect : ImageEffectBase
{
}
