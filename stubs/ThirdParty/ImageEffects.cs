// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): camera
// effects that only hold the values the scripts set; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity = 0.036f, chromaticAberration = 0.2f, blur, blurSpread = 0.75f;
    }

    public class ColorCorrectionCurves : MonoBehaviour { }
    public class BlurOptimized : MonoBehaviour { }
    public class NoiseAndScratches : MonoBehaviour { }
    public class ScreenSpaceAmbientOcclusion : MonoBehaviour { }

    public class MotionBlur : MonoBehaviour
    {
        public float blurAmount = 0.8f;
    }
}
