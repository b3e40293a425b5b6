/*
 * Sphere light type that adds nothing to PbrAnalyticLight and keeps every inherited default.
 */
using System.Windows;

namespace MEC_Cinematic_Tools
{
    public class PbrSphereLight : PbrAnalyticLight
    {
        public PbrSphereLight()
        {
        }
    }
}
