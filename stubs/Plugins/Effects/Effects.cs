// Stand-ins for rendering plug-ins: PigeonCoopToolkit.Effects.Trails.Trail (track marks), UnityStandardAssets.ImageEffects.BlurOptimized
// and DeluxeTonemapper (camera image effects). They hold their settings; nothing is drawn.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class Trail : MonoBehaviour
    {
        // Whether new trail segments are laid down as the object moves.
        public bool Emit = true;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize = 3f;
    }
}

public class DeluxeTonemapper : MonoBehaviour
{
    public Color m_Tint = Color.white;
    public Curve m_MainCurve = new Curve();

    // The tone curve's settings.
    [System.Serializable]
    public class Curve
    {
        public float brightIntensity = 1f, minBrightIntensity, crossOverPoint = 0.5f;

        public void SetBrightIntensity(float value) { brightIntensity = value; }
        public void SetMinBrightIntensity(float value) { minBrightIntensity = value; }
        public void SetCrowssOverPoint(float value) { crossOverPoint = value; }
    }
}
