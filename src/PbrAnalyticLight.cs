/*
 * Holds the parameters shared by the sphere and spot light types: three color vectors, intensity,
 * attenuation radius and offset, two dimmers and four on/off flags. Every property writes its
 * backing field through SetProperty, which is inherited from BindableBase. The parameterless
 * constructor sets the defaults that derived classes inherit. PbrSpotLight assigns the same values
 * again in its own constructor, so a default changed here alone does not reach spot lights.
 */
using System.Windows;

namespace MEC_Cinematic_Tools
{
    public class PbrAnalyticLight : BindableBase
    {
        private Vector4 m_Color;
        public Vector4 Color
        {
            get { return m_Color; }
            set { SetProperty(ref m_Color, value); }
        }

        private Vector4 m_EnlightenColor;
        public Vector4 EnlightenColor
        {
            get { return m_EnlightenColor; }
            set { SetProperty(ref m_EnlightenColor, value); }
        }

        private Vector4 m_ParticleColor;
        public Vector4 ParticleColor
        {
            get { return m_ParticleColor; }
            set { SetProperty(ref m_ParticleColor, value); }
        }

        private float m_Intensity;
        public float Intensity
        {
            get { return m_Intensity; }
            set { SetProperty(ref m_Intensity, value); }
        }

        private float m_AttenuationRadius;
        public float AttenuationRadius
        {
            get { return m_AttenuationRadius; }
            set { SetProperty(ref m_AttenuationRadius, value); }
        }

        private float m_AttenuationOffset;
        public float AttenuationOffset
        {
            get { return m_AttenuationOffset; }
            set { SetProperty(ref m_AttenuationOffset, value); }
        }

        private float m_Dimmer;
        public float Dimmer
        {
            get { return m_Dimmer; }
            set { SetProperty(ref m_Dimmer, value); }
        }

        private float m_ShadowDimmer;
        public float ShadowDimmer
        {
            get { return m_ShadowDimmer; }
            set { SetProperty(ref m_ShadowDimmer, value); }
        }

        private bool m_Diffuse;
        public bool Diffuse
        {
            get { return m_Diffuse; }
            set { SetProperty(ref m_Diffuse, value); }
        }

        private bool m_Specular;
        public bool Specular
        {
            get { return m_Specular; }
            set { SetProperty(ref m_Specular, value); }
        }

        private bool m_Radiosity;
        public bool Radiosity
        {
            get { return m_Radiosity; }
            set { SetProperty(ref m_Radiosity, value); }
        }

        private bool m_CastShadows;
        public bool CastShadows
        {
            get { return m_CastShadows; }
            set { SetProperty(ref m_CastShadows, value); }
        }


        /// <summary>
        /// The defaults are assigned through the property setters rather than the fields, so each
        /// one passes through SetProperty in the same way as any later edit.
        /// </summary>
        public PbrAnalyticLight()
        {
            // All three color vectors start with the same value, (1, 1, 1, 0), so a new light's
            // color, Enlighten color and particle color match until one of them is edited.
            this.Color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
            this.EnlightenColor = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
            this.ParticleColor = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);

            this.Intensity = 10.0f;
            this.AttenuationRadius = 10.0f;
            this.AttenuationOffset = 0.0f;
            this.Dimmer = 1.0f;
            this.ShadowDimmer = 1.0f;

            // Three of the four flags start on; only CastShadows starts off.
            this.Diffuse = true;
            this.Specular = true;
            this.Radiosity = true;
            this.CastShadows = false;
        }
    }
}
