namespace MEC_Cinematic_Tools
{
    /// <summary>
    /// Kind of light; the number is the one the game sends in "LightManager NewLight <type> <id>".
    /// </summary>
    public enum LightType
    {
        Sphere = 0,
        Spot = 1
    }
}
