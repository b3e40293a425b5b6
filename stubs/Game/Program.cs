// Stand-in for the game's end of the named pipe (the game itself is not rebuilt): it prints every
// line MEC_Cinematic_Tools sends, answers the Light Manager's create commands with a new light, and
// ends when the program disconnects.
using System.IO.Pipes;

using var server = new NamedPipeServerStream("MEC_Cinematic_Tools", PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
Console.WriteLine("Waiting for MEC_Cinematic_Tools on pipe MEC_Cinematic_Tools ...");
server.WaitForConnection();
Console.WriteLine("Connected.");

using var reader = new StreamReader(server);
using var writer = new StreamWriter(server) { AutoFlush = true, NewLine = "\n" };
int nextId = 1;
string? line;
while ((line = reader.ReadLine()) != null)
{
    Console.WriteLine(line);
    // The number after NewLight is the LightType: 0 for a sphere light, 1 for a spot light.
    if (line == "LightManager CreateSphereLight")
        writer.WriteLine("LightManager NewLight 0 " + nextId++);
    else if (line == "LightManager CreateSpotLight")
        writer.WriteLine("LightManager NewLight 1 " + nextId++);
}
Console.WriteLine("Disconnected.");
