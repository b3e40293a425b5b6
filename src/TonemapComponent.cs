/*
 * Transfers a block of exposure, tonemapping and bloom values between a memory-mapped view and
 * bindable properties: Read copies from fixed byte offsets, and Write stores back to the same
 * ones. Floats and ints take four bytes, the four flags take one byte each at 328 to 331, and
 * BloomScale fills the only vector slot, at 0 to 11. The constructor has to run before Read
 * because BloomScale is filled in place. The offset lists in the two methods must stay identical
 * for values to round-trip.
 */
using System;

using System.IO.MemoryMappedFiles;

namespace MEC_Cinematic_Tools
{
    /// <summary>
    /// As in the other components, each setter goes through SetProperty, so values read back
    /// unchanged raise no PropertyChanged.
    /// </summary>
    public class TonemapComponent : BindableBase
    {
        //Variables that the UI utilizes
        private Vector4 m_BloomScale;
        /// <summary>
        /// Read fills X, Y and Z from 0, 4 and 8 and sets W to 0, and Write ignores W. Bytes 12
        /// through 147 are neither read nor written by this class.
        /// </summary>
        public Vector4 BloomScale
        {
            get { return m_BloomScale; }
            set
            {
                SetProperty(ref m_BloomScale, value);
            }
        }
        private float m_EV;
        /// <summary>
        /// First scalar, at 148. The run from EV through SpotMeterScale is eleven consecutive
        /// floats, from 148 to 188.
        /// </summary>
        public float EV
        {
            get { return m_EV; }
            set
            {
                SetProperty(ref m_EV, value);
            }
        }
        private float m_ExposureCompensation;
        public float ExposureCompensation
        {
            get { return m_ExposureCompensation; }
            set
            {
                SetProperty(ref m_ExposureCompensation, value);
            }
        }
        /// <summary>
        /// AutoExposureDarkestExclude and AutoExposureBrightestExclude, at 156 and 160, are
        /// transferred as independent floats; nothing here relates one to the other.
        /// </summary>
        private float m_AutoExposureDarkestExclude;
        public float AutoExposureDarkestExclude
        {
            get { return m_AutoExposureDarkestExclude; }
            set
            {
                SetProperty(ref m_AutoExposureDarkestExclude, value);
            }
        }
        private float m_AutoExposureBrightestExclude;
        public float AutoExposureBrightestExclude
        {
            get { return m_AutoExposureBrightestExclude; }
            set
            {
                SetProperty(ref m_AutoExposureBrightestExclude, value);
            }
        }
        private float m_DarkAdaptationTime;
        public float DarkAdaptationTime
        {
            get { return m_DarkAdaptationTime; }
            set
            {
                SetProperty(ref m_DarkAdaptationTime, value);
            }
        }
        private float m_LightAdaptationTime;
        public float LightAdaptationTime
        {
            get { return m_LightAdaptationTime; }
            set
            {
                SetProperty(ref m_LightAdaptationTime, value);
            }
        }
        /// <summary>
        /// AutoExposureHigherThreshold comes before AutoExposureLowerThreshold in memory, at 172
        /// and 176.
        /// </summary>
        private float m_AutoExposureHigherThreshold;
        public float AutoExposureHigherThreshold
        {
            get { return m_AutoExposureHigherThreshold; }
            set
            {
                SetProperty(ref m_AutoExposureHigherThreshold, value);
            }
        }
        private float m_AutoExposureLowerThreshold;
        public float AutoExposureLowerThreshold
        {
            get { return m_AutoExposureLowerThreshold; }
            set
            {
                SetProperty(ref m_AutoExposureLowerThreshold, value);
            }
        }
        /// <summary>
        /// MinEV and MaxEV are transferred as plain floats at 180 and 184. Nothing here orders them
        /// or applies ClampEV, which is transferred separately at byte 329.
        /// </summary>
        private float m_MinEV;
        public float MinEV
        {
            get { return m_MinEV; }
            set
            {
                SetProperty(ref m_MinEV, value);
            }
        }
        private float m_MaxEV;
        public float MaxEV
        {
            get { return m_MaxEV; }
            set
            {
                SetProperty(ref m_MaxEV, value);
            }
        }
        private float m_SpotMeterScale;
        public float SpotMeterScale
        {
            get { return m_SpotMeterScale; }
            set
            {
                SetProperty(ref m_SpotMeterScale, value);
            }
        }
        /// <summary>
        /// An integer, read with ReadInt32 at 192 and written through the int overload, so it keeps
        /// four bytes like the floats around it. No range check is applied to its value.
        /// </summary>
        private int m_TonemapMethod;
        public int TonemapMethod
        {
            get { return m_TonemapMethod; }
            set
            {
                SetProperty(ref m_TonemapMethod, value);
            }
        }
        /// <summary>
        /// BlackPoint through WhiteClip are twelve consecutive floats, from 196 to 240.
        /// </summary>
        private float m_BlackPoint;
        public float BlackPoint
        {
            get { return m_BlackPoint; }
            set
            {
                SetProperty(ref m_BlackPoint, value);
            }
        }
        private float m_WhitePoint;
        public float WhitePoint
        {
            get { return m_WhitePoint; }
            set
            {
                SetProperty(ref m_WhitePoint, value);
            }
        }
        private float m_CrossOverPoint;
        public float CrossOverPoint
        {
            get { return m_CrossOverPoint; }
            set
            {
                SetProperty(ref m_CrossOverPoint, value);
            }
        }
        private float m_ToeStrength;
        public float ToeStrength
        {
            get { return m_ToeStrength; }
            set
            {
                SetProperty(ref m_ToeStrength, value);
            }
        }
        private float m_ShoulderStrength;
        public float ShoulderStrength
        {
            get { return m_ShoulderStrength; }
            set
            {
                SetProperty(ref m_ShoulderStrength, value);
            }
        }
        /// <summary>
        /// A float at 216 in the middle of the tonemap run; Read and Write treat it like any other
        /// scalar.
        /// </summary>
        private float m_SplitScreen;
        public float SplitScreen
        {
            get { return m_SplitScreen; }
            set
            {
                SetProperty(ref m_SplitScreen, value);
            }
        }
        private float m_BlackIn;
        public float BlackIn
        {
            get { return m_BlackIn; }
            set
            {
                SetProperty(ref m_BlackIn, value);
            }
        }
        private float m_WhiteIn;
        public float WhiteIn
        {
            get { return m_WhiteIn; }
            set
            {
                SetProperty(ref m_WhiteIn, value);
            }
        }
        private float m_BlackOut;
        public float BlackOut
        {
            get { return m_BlackOut; }
            set
            {
                SetProperty(ref m_BlackOut, value);
            }
        }
        private float m_WhiteOut;
        public float WhiteOut
        {
            get { return m_WhiteOut; }
            set
            {
                SetProperty(ref m_WhiteOut, value);
            }
        }
        private float m_WhiteLevel;
        public float WhiteLevel
        {
            get { return m_WhiteLevel; }
            set
            {
                SetProperty(ref m_WhiteLevel, value);
            }
        }
        private float m_WhiteClip;
        public float WhiteClip
        {
            get { return m_WhiteClip; }
            set
            {
                SetProperty(ref m_WhiteClip, value);
            }
        }
        /// <summary>
        /// BloomMethod and BloomDirection are Int32 values at 244 and 248, between WhiteClip and
        /// GaussianClamp.
        /// </summary>
        private int m_BloomMethod;
        public int BloomMethod
        {
            get { return m_BloomMethod; }
            set
            {
                SetProperty(ref m_BloomMethod, value);
            }
        }
        private int m_BloomDirection;
        public int BloomDirection
        {
            get { return m_BloomDirection; }
            set
            {
                SetProperty(ref m_BloomDirection, value);
            }
        }
        /// <summary>
        /// GaussianClamp and GaussianSharpness sit at 252 and 256. The next transferred value,
        /// FFTThreshold, is at 280, so bytes 260 to 279 are untouched.
        /// </summary>
        private float m_GaussianClamp;
        public float GaussianClamp
        {
            get { return m_GaussianClamp; }
            set
            {
                SetProperty(ref m_GaussianClamp, value);
            }
        }
        private float m_GaussianSharpness;
        public float GaussianSharpness
        {
            get { return m_GaussianSharpness; }
            set
            {
                SetProperty(ref m_GaussianSharpness, value);
            }
        }
        /// <summary>
        /// FFTThreshold through FFTSpikeScaleLimit are five consecutive floats, at 280 to 296.
        /// </summary>
        private float m_FFTThreshold;
        public float FFTThreshold
        {
            get { return m_FFTThreshold; }
            set
            {
                SetProperty(ref m_FFTThreshold, value);
            }
        }
        private float m_FFTCutoff;
        public float FFTCutoff
        {
            get { return m_FFTCutoff; }
            set
            {
                SetProperty(ref m_FFTCutoff, value);
            }
        }
        private float m_FFTKernelScale;
        public float FFTKernelScale
        {
            get { return m_FFTKernelScale; }
            set
            {
                SetProperty(ref m_FFTKernelScale, value);
            }
        }
        private float m_FFTKernelRotation;
        public float FFTKernelRotation
        {
            get { return m_FFTKernelRotation; }
            set
            {
                SetProperty(ref m_FFTKernelRotation, value);
            }
        }
        private float m_FFTSpikeScaleLimit;
        public float FFTSpikeScaleLimit
        {
            get { return m_FFTSpikeScaleLimit; }
            set
            {
                SetProperty(ref m_FFTSpikeScaleLimit, value);
            }
        }
        /// <summary>
        /// ChromostereopsisScale and ChromostereopsisOffset are at 312 and 316, after an untouched
        /// gap from 300 to 311.
        /// </summary>
        private float m_ChromostereopsisScale;
        public float ChromostereopsisScale
        {
            get { return m_ChromostereopsisScale; }
            set
            {
                SetProperty(ref m_ChromostereopsisScale, value);
            }
        }
        private float m_ChromostereopsisOffset;
        public float ChromostereopsisOffset
        {
            get { return m_ChromostereopsisOffset; }
            set
            {
                SetProperty(ref m_ChromostereopsisOffset, value);
            }
        }
        /// <summary>
        /// First of four one-byte flags at 328 to 331. Any nonzero byte reads as true, and Write
        /// stores 1 or 0.
        /// </summary>
        private bool m_AutomaticExposure;
        public bool AutomaticExposure
        {
            get { return m_AutomaticExposure; }
            set
            {
                SetProperty(ref m_AutomaticExposure, value);
            }
        }
        private bool m_ClampEV;
        public bool ClampEV
        {
            get { return m_ClampEV; }
            set
            {
                SetProperty(ref m_ClampEV, value);
            }
        }
        /// <summary>
        /// Flag at 330. FFTSpikeScaleLimit at 296 is transferred whether or not this flag is set.
        /// </summary>
        private bool m_FFTSpikeScaleLimitEnable;
        public bool FFTSpikeScaleLimitEnable
        {
            get { return m_FFTSpikeScaleLimitEnable; }
            set
            {
                SetProperty(ref m_FFTSpikeScaleLimitEnable, value);
            }
        }
        /// <summary>
        /// Flag at 331, the highest offset in the block. ChromostereopsisScale and
        /// ChromostereopsisOffset are transferred regardless of it.
        /// </summary>
        private bool m_ChromostereopsisEnable;
        public bool ChromostereopsisEnable
        {
            get { return m_ChromostereopsisEnable; }
            set
            {
                SetProperty(ref m_ChromostereopsisEnable, value);
            }
        }

        /// <summary>
        /// BloomScale starts null; this assignment gives Read an instance to call Set on, and
        /// without it Read throws a NullReferenceException at its first step.
        /// </summary>
        public TonemapComponent()
        {
            BloomScale = new Vector4();
        }

        /// <summary>
        /// Copies the block into the properties in offset order. Notifications are raised
        /// synchronously from inside Read, on whatever thread calls it.
        /// </summary>
        public void Read(MemoryMappedViewAccessor a)
        {
            // Updating the existing instance keeps UI bindings to BloomScale's coordinates
            // attached. W is reset to 0 on every Read.
            BloomScale.Set(
                 a.ReadSingle(000),
                 a.ReadSingle(004),
                 a.ReadSingle(008),
                0.0f
            );
            // Scalars are assigned through their setters, so only those that differ from the
            // previous value raise PropertyChanged.
            EV = a.ReadSingle(148);
            ExposureCompensation = a.ReadSingle(152);
            AutoExposureDarkestExclude = a.ReadSingle(156);
            AutoExposureBrightestExclude = a.ReadSingle(160);
            DarkAdaptationTime = a.ReadSingle(164);
            LightAdaptationTime = a.ReadSingle(168);
            AutoExposureHigherThreshold = a.ReadSingle(172);
            AutoExposureLowerThreshold = a.ReadSingle(176);
            MinEV = a.ReadSingle(180);
            MaxEV = a.ReadSingle(184);
            SpotMeterScale = a.ReadSingle(188);
            // ReadInt32 matches the int property type; reading these four bytes with ReadSingle
            // would reinterpret the bits as a float.
            TonemapMethod = a.ReadInt32(192);
            BlackPoint = a.ReadSingle(196);
            WhitePoint = a.ReadSingle(200);
            CrossOverPoint = a.ReadSingle(204);
            ToeStrength = a.ReadSingle(208);
            ShoulderStrength = a.ReadSingle(212);
            SplitScreen = a.ReadSingle(216);
            BlackIn = a.ReadSingle(220);
            WhiteIn = a.ReadSingle(224);
            BlackOut = a.ReadSingle(228);
            WhiteOut = a.ReadSingle(232);
            WhiteLevel = a.ReadSingle(236);
            WhiteClip = a.ReadSingle(240);
            BloomMethod = a.ReadInt32(244);
            BloomDirection = a.ReadInt32(248);
            GaussianClamp = a.ReadSingle(252);
            GaussianSharpness = a.ReadSingle(256);
            // The offsets jump from 256 to 280 here, and Write has the same jump.
            FFTThreshold = a.ReadSingle(280);
            FFTCutoff = a.ReadSingle(284);
            FFTKernelScale = a.ReadSingle(288);
            FFTKernelRotation = a.ReadSingle(292);
            FFTSpikeScaleLimit = a.ReadSingle(296);
            ChromostereopsisScale = a.ReadSingle(312);
            ChromostereopsisOffset = a.ReadSingle(316);
            // The last flag, at 331, sets the minimum view size for Read and Write at 332 bytes; a
            // smaller accessor throws.
            AutomaticExposure = a.ReadBoolean(328);
            ClampEV = a.ReadBoolean(329);
            FFTSpikeScaleLimitEnable = a.ReadBoolean(330);
            ChromostereopsisEnable = a.ReadBoolean(331);
        }
        /// <summary>
        /// Pushes every property back to the view, including ones that have not changed since the
        /// last Read.
        /// </summary>
        public void Write(MemoryMappedViewAccessor a)
        {
            // W is not stored, so a W value set from the UI has no effect in memory.
            a.Write(000, BloomScale.X);
            a.Write(004, BloomScale.Y);
            a.Write(008, BloomScale.Z);

            // Each offset here must equal the one used for the same property in Read; for example,
            // EV goes to 148 in both.
            a.Write(148, EV);
            a.Write(152, ExposureCompensation);
            a.Write(156, AutoExposureDarkestExclude);
            a.Write(160, AutoExposureBrightestExclude);
            a.Write(164, DarkAdaptationTime);
            a.Write(168, LightAdaptationTime);
            a.Write(172, AutoExposureHigherThreshold);
            a.Write(176, AutoExposureLowerThreshold);
            a.Write(180, MinEV);
            a.Write(184, MaxEV);
            a.Write(188, SpotMeterScale);
            // Int properties resolve to the four-byte Write(long, int) overload, keeping 192, 244
            // and 248 aligned with ReadInt32 in Read.
            a.Write(192, TonemapMethod);
            a.Write(196, BlackPoint);
            a.Write(200, WhitePoint);
            a.Write(204, CrossOverPoint);
            a.Write(208, ToeStrength);
            a.Write(212, ShoulderStrength);
            a.Write(216, SplitScreen);
            a.Write(220, BlackIn);
            a.Write(224, WhiteIn);
            a.Write(228, BlackOut);
            a.Write(232, WhiteOut);
            a.Write(236, WhiteLevel);
            a.Write(240, WhiteClip);
            a.Write(244, BloomMethod);
            a.Write(248, BloomDirection);
            a.Write(252, GaussianClamp);
            a.Write(256, GaussianSharpness);
            // Same gap from 260 to 279 as in Read.
            a.Write(280, FFTThreshold);
            a.Write(284, FFTCutoff);
            a.Write(288, FFTKernelScale);
            a.Write(292, FFTKernelRotation);
            a.Write(296, FFTSpikeScaleLimit);
            a.Write(312, ChromostereopsisScale);
            a.Write(316, ChromostereopsisOffset);
            // The bool overloads write a single byte each, so the four flags stay packed at 328 to
            // 331.
            a.Write(328, AutomaticExposure);
            a.Write(329, ClampEV);
            a.Write(330, FFTSpikeScaleLimitEnable);
            a.Write(331, ChromostereopsisEnable);
        }
    }
}
