/*
 * Bindable pair of floats: each setter raises PropertyChanged for X or Y only on a real change,
 * and Set assigns X then Y, so a caller may see two separate notifications.
 */
using System.IO.MemoryMappedFiles;

namespace MEC_Cinematic_Tools
{
    public class Vector2 : BindableBase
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

        public void Set(float _X, float _Y)
        {
            X = _X;
            Y = _Y;
        }

        public Vector2()
        {
        }
    }
}
