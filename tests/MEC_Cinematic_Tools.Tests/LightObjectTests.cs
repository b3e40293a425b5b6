using Xunit;

namespace MEC_Cinematic_Tools.Tests
{
    public class LightObjectTests
    {
        [Fact]
        public void NewLightTypeNumberMakesItsLight()
        {
            // "LightManager NewLight <type> <id>" carries the LightType as a number: 0 sphere, 1 spot.
            var sphere = new LightObject(3, (LightType)0);
            Assert.Equal("#3 Sphere Light", sphere.Name);
            Assert.IsType<PbrSphereLight>(sphere.Light);

            var spot = new LightObject(4, (LightType)1);
            Assert.Equal(LightType.Spot, spot.Type);
            Assert.IsType<PbrSpotLight>(spot.Light);
        }
    }
}
