/*
 * Holds twelve override flags and writes them, in declaration order, as single bytes at offsets 0
 * to 11 of a mapped view. Unlike the component classes, it raises no change notifications and has
 * no Read, so the flags flow only from this object to memory.
 */
using System;

using System.IO.MemoryMappedFiles;

namespace MEC_Cinematic_Tools
{
    public class VisualOverrides
    {
        public bool m_outdoorOverride { get; set; }
        public bool m_enlightenOverride { get; set; }
        public bool m_tonemapOverride { get; set; }
        public bool m_colorcorrectionOverride { get; set; }
        public bool m_skyOverride { get; set; }
        public bool m_fogOverride { get; set; }
        public bool m_windOverride { get; set; }
        public bool m_dynamicaoOverride { get; set; }
        public bool m_dofOverride { get; set; }
        public bool m_vignetteOverride { get; set; }
        public bool m_filmgrainOverride { get; set; }
        public bool m_characterlightingOverride { get; set; }

        public VisualOverrides()
        {
        }
        //Write to memory
        public void Write(MemoryMappedViewAccessor a)
        {
            // Write(bool) stores one byte, 1 for true and 0 for false, so the view needs at least
            // 12 bytes.
            a.Write(0, m_outdoorOverride);
            a.Write(1, m_enlightenOverride);
            a.Write(2, m_tonemapOverride);
            a.Write(3, m_colorcorrectionOverride);
            a.Write(4, m_skyOverride);
            a.Write(5, m_fogOverride);
            a.Write(6, m_windOverride);
            a.Write(7, m_dynamicaoOverride);
            a.Write(8, m_dofOverride);
            a.Write(9, m_vignetteOverride);
            a.Write(10, m_filmgrainOverride);
            a.Write(11, m_characterlightingOverride);
        }
    }
}
