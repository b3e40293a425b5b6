/*
 * Mirrors a block of lighting values between a memory-mapped view and bindable properties: Read
 * copies each value from a fixed byte offset into the properties, and Write stores them back at
 * the same offsets. The two methods share one offset table that has to stay in step. The
 * constructor must run first, because Read fills the eight Vector4 instances in place instead of
 * replacing them. Vectors use 16-byte slots with only X, Y and Z transferred, floats take four
 * bytes, and the five flags take one byte each, ending at byte 284.
 */
using System;
using System.Linq;

using System.IO.MemoryMappedFiles;

namespace MEC_Cinematic_Tools
{
    /// <summary>
    /// Each setter goes through SetProperty, so repeated Read calls against unchanged memory raise
    /// no notifications for the scalar and flag properties.
    /// </summary>
    public class OutdoorLightComponent : BindableBase
    {
        //Variables that the UI utilizes
        private Vector4 m_SunColor;
        public Vector4 SunColor
        {
            get { return m_SunColor; }
            set
            {
                // A value equal to the current reference is ignored, but a different Vector4
                // instance replaces the one Read updates, even if its coordinates match.
                SetProperty(ref m_SunColor, value);
            }
        }


        private Vector4 m_FinalSunLuminance;
        /// <summary>
        /// Stored at bytes 16, 20 and 24. Each vector slot starts 16 bytes after the previous one,
        /// and the fourth float of each slot is neither read nor written.
        /// </summary>
        public Vector4 FinalSunLuminance
        {
            get { return m_FinalSunLuminance; }
            set
            {
                SetProperty(ref m_FinalSunLuminance, value);
            }
        }
        private Vector4 m_FinalSunIlluminance;
        public Vector4 FinalSunIlluminance
        {
            get { return m_FinalSunIlluminance; }
            set
            {
                SetProperty(ref m_FinalSunIlluminance, value);
            }
        }


        /// <summary>
        /// Bytes 48 to 59; OuterSpaceSunIlluminance1 and OuterSpaceSunIlluminance2 follow at 64 and
        /// 80, in that order.
        /// </summary>
        private Vector4 m_OuterSpaceSunLuminance;
        public Vector4 OuterSpaceSunLuminance
        {
            get { return m_OuterSpaceSunLuminance; }
            set
            {
                SetProperty(ref m_OuterSpaceSunLuminance, value);
            }
        }
        private Vector4 m_OuterSpaceSunIlluminance1;
        public Vector4 OuterSpaceSunIlluminance1
        {
            get { return m_OuterSpaceSunIlluminance1; }
            set
            {
                SetProperty(ref m_OuterSpaceSunIlluminance1, value);
            }
        }
        private Vector4 m_OuterSpaceSunIlluminance2;
        public Vector4 OuterSpaceSunIlluminance2
        {
            get { return m_OuterSpaceSunIlluminance2; }
            set
            {
                SetProperty(ref m_OuterSpaceSunIlluminance2, value);
            }
        }


        private Vector4 m_SkyColor;
        public Vector4 SkyColor
        {
            get { return m_SkyColor; }
            set
            {
                SetProperty(ref m_SkyColor, value);
            }
        }
        private Vector4 m_GroundColor;
        /// <summary>
        /// Last vector slot: X, Y and Z sit at 112, 116 and 120, so the vector block ends at byte
        /// 123, before SunRotationX at 132.
        /// </summary>
        public Vector4 GroundColor
        {
            get { return m_GroundColor; }
            set
            {
                SetProperty(ref m_GroundColor, value);
            }
        }

        private float m_SunRotationX;
        /// <summary>
        /// SunRotationX and SunRotationY sit at 132 and 136; bytes 124 to 131 and 140 to 147 are
        /// neither read nor written.
        /// </summary>
        public float SunRotationX
        {
            get { return m_SunRotationX; }
            set
            {
                SetProperty(ref m_SunRotationX, value);
            }
        }
        private float m_SunRotationY;
        public float SunRotationY
        {
            get { return m_SunRotationY; }
            set
            {
                SetProperty(ref m_SunRotationY, value);
            }
        }


        /// <summary>
        /// SunIntensity through SunSpecularScale form a contiguous run of five floats at 148 to
        /// 164.
        /// </summary>
        private float m_SunIntensity;
        public float SunIntensity
        {
            get { return m_SunIntensity; }
            set
            {
                SetProperty(ref m_SunIntensity, value);
            }
        }
        private float m_SunAngularRadius;
        public float SunAngularRadius
        {
            get { return m_SunAngularRadius; }
            set
            {
                SetProperty(ref m_SunAngularRadius, value);
            }
        }
        private float m_SunDiskIntensity;
        public float SunDiskIntensity
        {
            get { return m_SunDiskIntensity; }
            set
            {
                SetProperty(ref m_SunDiskIntensity, value);
            }
        }
        private float m_SkyLightAngleFactor;
        public float SkyLightAngleFactor
        {
            get { return m_SkyLightAngleFactor; }
            set
            {
                SetProperty(ref m_SkyLightAngleFactor, value);
            }
        }
        private float m_SunSpecularScale;
        public float SunSpecularScale
        {
            get { return m_SunSpecularScale; }
            set
            {
                SetProperty(ref m_SunSpecularScale, value);
            }
        }


        /// <summary>
        /// Read and written on its own at 196; the next float, TranslucencyAmbient, is at 256.
        /// </summary>
        private float m_SunPenumbraSize;
        public float SunPenumbraSize
        {
            get { return m_SunPenumbraSize; }
            set
            {
                SetProperty(ref m_SunPenumbraSize, value);
            }
        }

        /// <summary>
        /// TranslucencyAmbient, Scale, Power and Distortion occupy the consecutive floats 256, 260,
        /// 264 and 268.
        /// </summary>
        private float m_TranslucencyAmbient;
        public float TranslucencyAmbient
        {
            get { return m_TranslucencyAmbient; }
            set
            {
                SetProperty(ref m_TranslucencyAmbient, value);
            }
        }

        private float m_TranslucencyScale;
        public float TranslucencyScale
        {
            get { return m_TranslucencyScale; }
            set
            {
                SetProperty(ref m_TranslucencyScale, value);
            }
        }
        private float m_TranslucencyPower;
        public float TranslucencyPower
        {
            get { return m_TranslucencyPower; }
            set
            {
                SetProperty(ref m_TranslucencyPower, value);
            }
        }
        private float m_TranslucencyDistortion;
        public float TranslucencyDistortion
        {
            get { return m_TranslucencyDistortion; }
            set
            {
                SetProperty(ref m_TranslucencyDistortion, value);
            }
        }



        /// <summary>
        /// ParticleSunShadowFactor and ParticleSunShadowSmoothing are at 272 and 276, directly
        /// before the flag bytes.
        /// </summary>
        private float m_ParticleSunShadowFactor;
        public float ParticleSunShadowFactor
        {
            get { return m_ParticleSunShadowFactor; }
            set
            {
                SetProperty(ref m_ParticleSunShadowFactor, value);
            }
        }
        private float m_ParticleSunShadowSmoothing;
        public float ParticleSunShadowSmoothing
        {
            get { return m_ParticleSunShadowSmoothing; }
            set
            {
                SetProperty(ref m_ParticleSunShadowSmoothing, value);
            }
        }


        /// <summary>
        /// First of five one-byte flags at 280 to 284. ReadBoolean treats any nonzero byte as true,
        /// and Write stores 1 or 0.
        /// </summary>
        private bool m_Enable;
        public bool Enable
        {
            get { return m_Enable; }
            set
            {
                SetProperty(ref m_Enable, value);
            }
        }
        private bool m_ShadowSunRotationEnable;
        public bool ShadowSunRotationEnable
        {
            get { return m_ShadowSunRotationEnable; }
            set
            {
                SetProperty(ref m_ShadowSunRotationEnable, value);
            }
        }
        private bool m_SunPcssFilterAdaptive;
        public bool SunPcssFilterAdaptive
        {
            get { return m_SunPcssFilterAdaptive; }
            set
            {
                SetProperty(ref m_SunPcssFilterAdaptive, value);
            }
        }

        /// <summary>
        /// CloudShadowEnable and CloudShadowIsTopDown are the last two bytes of the block, at 283
        /// and 284.
        /// </summary>
        private bool m_CloudShadowEnable;
        public bool CloudShadowEnable
        {
            get { return m_CloudShadowEnable; }
            set
            {
                SetProperty(ref m_CloudShadowEnable, value);
            }
        }
        private bool m_CloudShadowIsTopDown;
        public bool CloudShadowIsTopDown
        {
            get { return m_CloudShadowIsTopDown; }
            set
            {
                SetProperty(ref m_CloudShadowIsTopDown, value);
            }
        }

        /// <summary>
        /// The fields start null, so each assignment here raises PropertyChanged once and gives
        /// Read a non-null Vector4 to call Set on. Without this, Read would throw a
        /// NullReferenceException at the first vector.
        /// </summary>
        public OutdoorLightComponent()
        {
            SunColor = new Vector4();
            FinalSunLuminance = new Vector4();
            FinalSunIlluminance = new Vector4();
            OuterSpaceSunLuminance = new Vector4();
            OuterSpaceSunIlluminance1 = new Vector4();
            OuterSpaceSunIlluminance2 = new Vector4();
            SkyColor = new Vector4();
            GroundColor = new Vector4();
        }

        //read from memory to UI
        public void Read(MemoryMappedViewAccessor a)
        {
            // W is set to 0 on every read because the slot's fourth float is never transferred, so
            // a nonzero W set from the UI lasts only until the next Read.
            SunColor.Set(
                 a.ReadSingle(000),
                 a.ReadSingle(004),
                 a.ReadSingle(008),
                0.0f
            );
            FinalSunLuminance.Set(
                 a.ReadSingle(016),
                 a.ReadSingle(020),
                 a.ReadSingle(024),
                0.0f
            );
            FinalSunIlluminance.Set(
                 a.ReadSingle(032),
                 a.ReadSingle(036),
                 a.ReadSingle(040),
                0.0f
            );
            OuterSpaceSunLuminance.Set(
                 a.ReadSingle(048),
                 a.ReadSingle(052),
                 a.ReadSingle(056),
                0.0f
            );
            OuterSpaceSunIlluminance1.Set(
                 a.ReadSingle(064),
                 a.ReadSingle(068),
                 a.ReadSingle(072),
                0.0f
            );
            OuterSpaceSunIlluminance2.Set(
                 a.ReadSingle(080),
                 a.ReadSingle(084),
                 a.ReadSingle(088),
                0.0f
            );
            SkyColor.Set(
                 a.ReadSingle(096),
                 a.ReadSingle(100),
                 a.ReadSingle(104),
                0.0f
            );
            GroundColor.Set(
                 a.ReadSingle(112),
                 a.ReadSingle(116),
                 a.ReadSingle(120),
                0.0f
            );
            // The gaps after GroundColor are skipped; for example, SunRotationX comes from 132,
            // not 124, matching the offsets in Write.
            SunRotationX = a.ReadSingle(132);
            SunRotationY = a.ReadSingle(136);
            SunIntensity = a.ReadSingle(148);
            SunAngularRadius = a.ReadSingle(152);
            SunDiskIntensity = a.ReadSingle(156);
            SkyLightAngleFactor = a.ReadSingle(160);
            SunSpecularScale = a.ReadSingle(164);

            SunPenumbraSize = a.ReadSingle(196);
            TranslucencyAmbient = a.ReadSingle(256);
            TranslucencyScale = a.ReadSingle(260);
            TranslucencyPower = a.ReadSingle(264);
            TranslucencyDistortion = a.ReadSingle(268);
            ParticleSunShadowFactor = a.ReadSingle(272);
            ParticleSunShadowSmoothing = a.ReadSingle(276);
            // Each ReadBoolean consumes a single byte, so the flags are packed at consecutive
            // offsets. An accessor with a capacity under 285 bytes throws here or earlier.
            Enable = a.ReadBoolean(280);
            ShadowSunRotationEnable = a.ReadBoolean(281);
            SunPcssFilterAdaptive = a.ReadBoolean(282);
            CloudShadowEnable = a.ReadBoolean(283);
            CloudShadowIsTopDown = a.ReadBoolean(284);
        }
        //Write to memory
        public void Write(MemoryMappedViewAccessor a)
        {
            // Only X, Y and Z are written for each vector, in the same slots Read uses, so W
            // values set in the UI never reach memory.
            a.Write(000, SunColor.X);
            a.Write(004, SunColor.Y);
            a.Write(008, SunColor.Z);

            a.Write(016, FinalSunLuminance.X);
            a.Write(020, FinalSunLuminance.Y);
            a.Write(024, FinalSunLuminance.Z);

            a.Write(032, FinalSunIlluminance.X);
            a.Write(036, FinalSunIlluminance.Y);
            a.Write(040, FinalSunIlluminance.Z);

            a.Write(048, OuterSpaceSunLuminance.X);
            a.Write(052, OuterSpaceSunLuminance.Y);
            a.Write(056, OuterSpaceSunLuminance.Z);

            a.Write(064, OuterSpaceSunIlluminance1.X);
            a.Write(068, OuterSpaceSunIlluminance1.Y);
            a.Write(072, OuterSpaceSunIlluminance1.Z);

            a.Write(080, OuterSpaceSunIlluminance2.X);
            a.Write(084, OuterSpaceSunIlluminance2.Y);
            a.Write(088, OuterSpaceSunIlluminance2.Z);

            a.Write(096, SkyColor.X);
            a.Write(100, SkyColor.Y);
            a.Write(104, SkyColor.Z);

            a.Write(112, GroundColor.X);
            a.Write(116, GroundColor.Y);
            a.Write(120, GroundColor.Z);

            // The offsets below mirror Read exactly. Moving an entry in one method without the
            // other makes a value round-trip into a different field.
            a.Write(132, SunRotationX);
            a.Write(136, SunRotationY);

            a.Write(148, SunIntensity);
            a.Write(152, SunAngularRadius);
            a.Write(156, SunDiskIntensity);
            a.Write(160, SkyLightAngleFactor);
            a.Write(164, SunSpecularScale);

            a.Write(196, SunPenumbraSize);
            a.Write(256, TranslucencyAmbient);
            a.Write(260, TranslucencyScale);
            a.Write(264, TranslucencyPower);
            a.Write(268, TranslucencyDistortion);
            a.Write(272, ParticleSunShadowFactor);
            a.Write(276, ParticleSunShadowSmoothing);
            // The bool overloads write one byte each, keeping the flags at 280 to 284 as Read
            // expects.
            a.Write(280, Enable);

            a.Write(281, ShadowSunRotationEnable);
            a.Write(282, SunPcssFilterAdaptive);

            // 284 is the highest offset touched, so Write also needs a view of at least 285 bytes.
            a.Write(283, CloudShadowEnable);
            a.Write(284, CloudShadowIsTopDown);
        }
    }
}
