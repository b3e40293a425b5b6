using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Linq;
using Xunit;

namespace MEC_Cinematic_Tools.Tests
{
    public class VisualMemoryTests
    {
        // Each field of a block as its kind and offset, in the order the component declares it:
        // v a Vector4 (X, Y and Z floats; W is not stored), f a float, i an int, b a one-byte bool.
        const string OutdoorLayout = "v0 v16 v32 v48 v64 v80 v96 v112 f132 f136 f148 f152 f156 f160 f164 f196 " +
            "f256 f260 f264 f268 f272 f276 b280 b281 b282 b283 b284";
        const string TonemapLayout = "v0 f148 f152 f156 f160 f164 f168 f172 f176 f180 f184 f188 i192 " +
            "f196 f200 f204 f208 f212 f216 f220 f224 f228 f232 f236 f240 i244 i248 f252 f256 " +
            "f280 f284 f288 f292 f296 f312 f316 b328 b329 b330 b331";

        [Fact]
        public void OutdoorLightReadsAndWritesEachFieldAtItsOffset()
        {
            AssertMirrors(new OutdoorLightComponent(), 288, OutdoorLayout, (c, a) => c.Read(a), (c, a) => c.Write(a));
        }

        [Fact]
        public void TonemapReadsAndWritesIntsAsIntsAndFloatsAsFloats()
        {
            AssertMirrors(new TonemapComponent(), 336, TonemapLayout, (c, a) => c.Read(a), (c, a) => c.Write(a));
        }

        [Fact]
        public void OverridesWriteEachFlagToItsOwnByte()
        {
            var flags = typeof(VisualOverrides).GetProperties();
            Assert.Equal(12, flags.Length);
            using var file = MemoryMappedFile.CreateNew(null, 12);
            using var view = file.CreateViewAccessor(0, 12);
            for (int flag = 0; flag < flags.Length; flag++)
            {
                var overrides = new VisualOverrides();
                flags[flag].SetValue(overrides, true);
                overrides.Write(view);
                for (int i = 0; i < 12; i++)
                    Assert.True(view.ReadBoolean(i) == (i == flag), $"{flags[flag].Name}: byte {i}");
            }
        }

        [Fact]
        public void RereadingUnchangedMemoryRaisesNoPropertyChanged()
        {
            using var file = MemoryMappedFile.CreateNew(null, 288);
            using var view = Pattern(file, 0, 288, OutdoorLayout);
            var outdoor = new OutdoorLightComponent();
            outdoor.Read(view);

            var raised = new List<string>();
            outdoor.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            foreach (var vector in outdoor.GetType().GetProperties().Select(p => p.GetValue(outdoor)).OfType<Vector4>())
                vector.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            outdoor.Read(view);
            Assert.Empty(raised);
        }

        static (char Kind, int Offset)[] Fields(string layout)
        {
            return layout.Split(' ').Select(f => (f[0], int.Parse(f.Substring(1)))).ToArray();
        }

        // Reads a block where every field holds a value of its own, then writes the component into a
        // block of 0xEE bytes: only the fields' bytes may change, to the values read.
        static void AssertMirrors<T>(T component, int size, string layout, Action<T, MemoryMappedViewAccessor> read, Action<T, MemoryMappedViewAccessor> write)
        {
            using var file = MemoryMappedFile.CreateNew(null, 2 * size);
            using var source = Pattern(file, 0, size, layout);
            read(component, source);

            var expected = Fields(layout).SelectMany(f => f.Kind switch
            {
                'v' => new object[] { f.Offset + 1f, f.Offset + 5f, f.Offset + 9f, 0f },
                'f' => new object[] { f.Offset + 1f },
                'i' => new object[] { f.Offset + 1 },
                _ => new object[] { f.Offset % 2 == 0 },
            });
            var values = typeof(T).GetProperties().SelectMany(p =>
                p.GetValue(component) is Vector4 v ? new object[] { v.X, v.Y, v.Z, v.W } : new[] { p.GetValue(component) });
            Assert.Equal(expected, values);

            using var target = file.CreateViewAccessor(size, size);
            for (int i = 0; i < size; i++)
                target.Write(i, (byte)0xEE);
            write(component, target);

            var fieldBytes = new HashSet<int>();
            foreach (var (kind, offset) in Fields(layout))
                for (int i = 0; i < (kind == 'v' ? 12 : kind == 'b' ? 1 : 4); i++)
                    fieldBytes.Add(offset + i);
            for (int i = 0; i < size; i++)
                Assert.True(target.ReadByte(i) == (fieldBytes.Contains(i) ? source.ReadByte(i) : 0xEE), $"byte {i}");
        }

        // Every 4-byte slot holds its offset + 1 as a float (so a vector's unused W slot is not 0),
        // except the int fields, which hold it as an int; the bools alternate.
        static MemoryMappedViewAccessor Pattern(MemoryMappedFile file, int at, int size, string layout)
        {
            var view = file.CreateViewAccessor(at, size);
            for (int k = 0; k + 4 <= size; k += 4)
                view.Write(k, k + 1f);
            foreach (var (kind, offset) in Fields(layout))
            {
                if (kind == 'i')
                    view.Write(offset, offset + 1);
                else if (kind == 'b')
                    view.Write(offset, offset % 2 == 0);
            }
            return view;
        }
    }
}
