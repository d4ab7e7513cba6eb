// Stand-in for the MotionBlur image effect (UnityStandardAssets.ImageEffects), a renderer effect: a plain component.
namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : UnityEngine.MonoBehaviour { }
}
