// Stand-in for the camera image effects (GrayscaleFX, BSC_FX brightness, DistortionFX) that a renderer
// draws over a camera's picture; here they only hold their amount.
using UnityEngine;

public class GrayscaleFX : MonoBehaviour
{
    public float GrayScaleAmount;
}

public class BSC_FX : MonoBehaviour
{
    public float BrightnessAmount = 1f;
}

public class DistortionFX : MonoBehaviour
{
    public float Amount;
}
