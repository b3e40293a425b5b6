using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace MEC_Cinematic_Tools
{
    /// <summary>
    /// The program's end of the named pipe to the game on this machine. Each message is one line
    /// of text whose words are split by single spaces.
    /// </summary>
    public class CommPipe
    {
        public const string PipeName = "MEC_Cinematic_Tools";

        private readonly Action<List<string>> m_onMessage;
        private readonly object m_sendLock = new object();
        private NamedPipeClientStream m_pipe;
        private StreamWriter m_writer;
        private volatile bool m_receiving;

        /// <summary>
        /// Starts connecting at once on a background thread; each line received is handed to
        /// onMessage on that thread.
        /// </summary>
        public CommPipe(Action<List<string>> onMessage)
        {
            m_onMessage = onMessage;
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// True while a received message is being handled, so that handlers can tell values
        /// arriving from the game from the user's edits.
        /// </summary>
        public bool IsReceivingData()
        {
            return m_receiving;
        }

        /// <summary>
        /// Writes one line to the game; the line is dropped while the pipe is not connected.
        /// </summary>
        public void SendMessage(string message)
        {
            lock (m_sendLock)
            {
                if (m_writer == null)
                    return;
                try
                {
                    m_writer.WriteLine(message);
                }
                catch (IOException)
                {
                    m_writer = null;
                }
            }
        }

        public void Close()
        {
            lock (m_sendLock)
            {
                m_writer = null;
                if (m_pipe != null)
                    m_pipe.Dispose();
            }
        }

        private void Run()
        {
            // Asynchronous, so that on Windows a pending read does not hold back a send.
            NamedPipeClientStream pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            try
            {
                // Waits until the game's end of the pipe exists.
                pipe.Connect();
                lock (m_sendLock)
                {
                    m_pipe = pipe;
                    m_writer = new StreamWriter(pipe) { AutoFlush = true, NewLine = "\n" };
                }

                StreamReader reader = new StreamReader(pipe);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    m_receiving = true;
                    try
                    {
                        m_onMessage(new List<string>(line.Split(' ')));
                    }
                    finally
                    {
                        m_receiving = false;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                Close();
                pipe.Dispose();
            }
        }
    }
}
