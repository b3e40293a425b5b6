/*
 * Hosts a pipe server under CommPipe's name, lets a CommPipe connect to it, and checks one line in
 * each direction: the server's line reaches the handler split into words while IsReceivingData is
 * true, and a SendMessage line reaches the server's reader.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace MEC_Cinematic_Tools.Tests
{
    public class CommPipeTests
    {
        [Fact]
        public async Task LinesPassBothWaysSplitIntoWords()
        {
            using var server = new NamedPipeServerStream(CommPipe.PipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            var received = new TaskCompletionSource<(List<string> Args, bool Receiving)>();
            CommPipe pipe = null;
            // The handler runs on CommPipe's own thread and reads pipe through the closure, so
            // pipe is declared before it is assigned; TrySetResult keeps only the first message.
            pipe = new CommPipe(args => received.TrySetResult((args, pipe.IsReceivingData())));

            await server.WaitForConnectionAsync().WaitAsync(TaskTimeout);
            using var reader = new StreamReader(server);
            using var writer = new StreamWriter(server) { AutoFlush = true };

            await writer.WriteLineAsync("LightManager NewLight 1 7");
            var (args, receiving) = await received.Task.WaitAsync(TaskTimeout);
            Assert.Equal(new[] { "LightManager", "NewLight", "1", "7" }, args);
            Assert.True(receiving);
            // CommPipe clears the flag in a finally only after the handler returns, so the test
            // waits for it instead of asserting at once.
            Assert.True(SpinWait.SpinUntil(() => !pipe.IsReceivingData(), TaskTimeout));

            pipe.SendMessage("LightManager MoveToCamera 7");
            Assert.Equal("LightManager MoveToCamera 7", await reader.ReadLineAsync().WaitAsync(TaskTimeout));
            pipe.Close();
        }

        static readonly System.TimeSpan TaskTimeout = System.TimeSpan.FromSeconds(10);
    }
}
