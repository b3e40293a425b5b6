/*
 * Bindable four-float value used for colours and scales in the component classes. Each coordinate
 * raises its own PropertyChanged through SetProperty, so a UI bound to X stays current when Set
 * updates the instance in place.
 */
using System.IO.MemoryMappedFiles;

namespace MEC_Cinematic_Tools
{
    public class Vector4 : BindableBase
    {
        //Variables that the UI utilizes
        private float x;
        public float X
        {
            get { return x; }
            set
            {
                SetProperty(ref x, value);
            }
        }
        private float y;
        public float Y
        {
            get { return y; }
            set
            {
                SetProperty(ref y, value);
            }
        }
        private float z;
        public float Z
        {
            get { return z; }
            set
            {
                SetProperty(ref z, value);
            }
        }
        private float w;
        public float W
        {
            get { return w; }
            set
            {
                SetProperty(ref w, value);
            }
        }

        /// <summary>
        /// Assigns in X, Y, Z, W order, and only coordinates whose value differs raise an event;
        /// for example, Set(1,2,3,0) on a vector holding (1,2,0,0) notifies just Z.
        /// </summary>
        public void Set(float _X, float _Y, float _Z, float _W)
        {
            X = _X;
            Y = _Y;
            Z = _Z;
            W = _W;
        }

        public Vector4()
        {
        }
        public Vector4(float _X, float _Y, float _Z, float _W)
        {
            X = _X;
            Y = _Y;
            Z = _Z;
            W = _W;
        }
    }
}
