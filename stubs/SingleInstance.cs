// Stand-in for the Microsoft.Shell single-instance helper that App was written against; no
// registry serves it. Only the members App calls. The first start owns a named mutex and listens
// on a named pipe; a later start sends it its command-line arguments and is told to exit.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Microsoft.Shell
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }

    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex singleInstanceMutex;
        private static NamedPipeServerStream pipeServer;

        /// <summary>
        /// True for the first start. A later start hands its arguments to the first and gets false.
        /// </summary>
        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            string applicationIdentifier = uniqueName + Environment.UserName;
            bool firstInstance;
            singleInstanceMutex = new Mutex(true, applicationIdentifier, out firstInstance);
            if (firstInstance)
            {
                new Thread(() => Listen(applicationIdentifier)) { IsBackground = true }.Start();
            }
            else
            {
                SignalFirstInstance(applicationIdentifier, Environment.GetCommandLineArgs().Skip(1).ToList());
            }
            return firstInstance;
        }

        public static void Cleanup()
        {
            if (pipeServer != null)
            {
                pipeServer.Dispose();
                pipeServer = null;
            }
            if (singleInstanceMutex != null)
            {
                singleInstanceMutex.ReleaseMutex();
                singleInstanceMutex.Dispose();
                singleInstanceMutex = null;
            }
        }

        private static void Listen(string pipeName)
        {
            try
            {
                while (true)
                {
                    pipeServer = new NamedPipeServerStream(pipeName, PipeDirection.In);
                    pipeServer.WaitForConnection();
                    var args = new List<string>();
                    using (var reader = new StreamReader(pipeServer))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            args.Add(line);
                        }
                    }
                    Application application = Application.Current;
                    if (application != null)
                    {
                        application.Dispatcher.BeginInvoke(new Action(() => ((TApplication)application).SignalExternalCommandLineArgs(args)));
                    }
                }
            }
            catch (Exception)
            {
                // Cleanup disposed the pipe: the listener ends.
            }
        }

        private static void SignalFirstInstance(string pipeName, IList<string> args)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    client.Connect(3000);
                    using (var writer = new StreamWriter(client))
                    {
                        foreach (string arg in args)
                        {
                            writer.WriteLine(arg);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
