/*
 * Extends the shared light parameters with a disc radius and inner and outer angles, and sets its
 * own defaults for every field.
 */
using System.Windows;

namespace MEC_Cinematic_Tools
{
    public class PbrSpotLight : PbrAnalyticLight
    {
        private float m_DiscRadius;
        public float DiscRadius
        {
            get { return m_DiscRadius; }
            set { SetProperty(ref m_DiscRadius, value); }
        }

        private float m_InnerAngle;
        public float InnerAngle
        {
            get { return m_InnerAngle; }
            set { SetProperty(ref m_InnerAngle, value); }
        }

        private float m_OuterAngle;
        public float OuterAngle
        {
            get { return m_OuterAngle; }
            set { SetProperty(ref m_OuterAngle, value); }
        }


        /// <summary>
        /// The PbrAnalyticLight constructor runs first. The inherited values below are then
        /// assigned again with the same numbers, so changing the base-class defaults alone leaves
        /// spot lights unchanged.
        /// </summary>
        public PbrSpotLight()
        {
            this.Color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
            this.EnlightenColor = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
            this.ParticleColor = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);

            this.DiscRadius = 0.0f;
            this.InnerAngle = 0.0f;
            // The inner angle starts at 0 and the outer angle at 80. No code here ties the two
            // angles to each other.
            this.OuterAngle = 80.0f;

            this.Intensity = 10.0f;
            this.AttenuationRadius = 10.0f;
            this.AttenuationOffset = 0.0f;
            this.Dimmer = 1.0f;
            this.ShadowDimmer = 1.0f;

            this.Diffuse = true;
            this.Specular = true;
            this.Radiosity = true;
            this.CastShadows = false;
        }
    }
}
