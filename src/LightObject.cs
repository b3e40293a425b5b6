/*
 * Pairs a numeric id and a LightType with a light parameter object, and builds a display name from
 * both when constructed. Every property writes its backing field through SetProperty from
 * BindableBase, and ToString returns that name.
 */
using System;

namespace MEC_Cinematic_Tools
{
    public class LightObject : BindableBase
    {
        private string m_name;
        public string Name
        {
            get { return m_name; }
            set { SetProperty(ref m_name, value); }
        }

        private int m_id;
        public int Id
        {
            get { return m_id; }
            set { SetProperty(ref m_id, value); }
        }

        private PbrAnalyticLight m_light;
        public PbrAnalyticLight Light
        {
            get { return m_light; }
            set { SetProperty(ref m_light, value); }
        }

        private LightType m_lightType;
        public LightType Type
        {
            get { return m_lightType; }
            set { SetProperty(ref m_lightType, value); }
        }


        /// <summary>
        /// Any type other than LightType.Sphere takes the else branch, so it gets a PbrSpotLight
        /// and a "Spot Light" name.
        /// </summary>
        public LightObject(int id, LightType type)
        {
            this.Id = id;
            this.Type = type;

            if (this.Type == LightType.Sphere)
            {
                // For example, id 3 with LightType.Sphere gives "#3 Sphere Light". Id is assigned
                // above so its value is in place when the name is built.
                Name = "#" + this.Id + " Sphere Light";
                this.Light = new PbrSphereLight();
            }
            else
            {
                Name = "#" + this.Id + " Spot Light";
                this.Light = new PbrSpotLight();
            }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
