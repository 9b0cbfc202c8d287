// Stand-in for the suite's remoting library: remotable objects and their factories, the
// HookFactory that serves them by name, and the executive's handshake server (a named pipe that
// shows an executive runs, and the server itself over TCP remoting).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;
using DORVODOR.ConfigService;
using DORVODOR.CoreData;
using DORVODOR.CoreLib;

namespace DORVODOR.Remoting
{
    public delegate void HandleRedirectedData(string data);

    public delegate void ConfigChanged();

    /// <summary>
    /// An object served to other processes; it lives as long as the process.
    /// </summary>
    public abstract class Remotable : MarshalByRefObject, IDisposable
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public virtual void Dispose()
        {
        }
    }

    public interface IRemotableFactory
    {
        Remotable CreateObject(object[] args);
    }

    public interface IEventPropagator
    {
        void RaiseEvent(string eventName, IEnumerable<object> args);
    }

    public interface ITestErrorHandler
    {
        void HandleTestError(string errorMessage);
        void HandleTestWarning(string warningMessage);
    }

    public interface IResultsGUI
    {
        void SetResult(ResultData data);
        void SetStressControl(StressControl control);
        void SetMetadata(Dictionary<string, string> metadata);
        void SetMetadata(string key, string value);
        void SetColumns(List<string> columns);
        void AppendRow(List<string> row);
    }

    /// <summary>
    /// Factories by name, several to a name; each asked for one object per request.
    /// </summary>
    public class HookFactory : MarshalByRefObject
    {
        private readonly Dictionary<string, List<IRemotableFactory>> _factories = new Dictionary<string, List<IRemotableFactory>>();

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Register(string name, IRemotableFactory factory)
        {
            if (!_factories.ContainsKey(name))
                _factories[name] = new List<IRemotableFactory>();
            _factories[name].Add(factory);
        }

        public object[] GetObjects(string name)
        {
            if (!_factories.ContainsKey(name))
                return new object[0];
            return _factories[name].Select(f => (object)f.CreateObject(new object[0])).ToArray();
        }
    }

    /// <summary>
    /// What the executive knows of one stress process.
    /// </summary>
    public class StressControl
    {
        public Process StressProcess { get; set; }
        public HookFactory Hooks { get; set; }
        public bool ResultsCommitted { get; set; }
        public bool ResultsWriterCreated { get; set; }
    }

    public interface IHandshakeServer
    {
        bool IsHandshake();
        void SetMetadata(string key, string value);
        string GetMetadata(string key);
        void RemoveMetadata(string key);
        string[] GetMetadataKeys();
        void LockMetadata(string key);
        void UnlockMetadata(string key);
        bool IsMetadataLocked(string key);
        List<string> GetLockedMetadataKeys();
        string GetHookFactory(int pid);
        Process StartStressTest(string exepath, HookFactory factories, Form parentWin, HandleRedirectedData captureLog, StressControl control);
    }

    public class HandshakeServer : MarshalByRefObject, IHandshakeServer
    {
        private readonly Dictionary<string, string> _metadata = new Dictionary<string, string>();
        private readonly List<string> _locked = new List<string>();
        private readonly Dictionary<int, string> _hookFactories = new Dictionary<int, string>();

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public bool IsHandshake()
        {
            return true;
        }

        public void SetMetadata(string key, string value)
        {
            _metadata[key] = value;
        }

        public string GetMetadata(string key)
        {
            return _metadata[key];
        }

        public void RemoveMetadata(string key)
        {
            _metadata.Remove(key);
            _locked.Remove(key);
        }

        public string[] GetMetadataKeys()
        {
            return _metadata.Keys.ToArray();
        }

        public void LockMetadata(string key)
        {
            if (!_locked.Contains(key))
                _locked.Add(key);
        }

        public void UnlockMetadata(string key)
        {
            _locked.Remove(key);
        }

        public bool IsMetadataLocked(string key)
        {
            return _locked.Contains(key);
        }

        public List<string> GetLockedMetadataKeys()
        {
            return new List<string>(_locked);
        }

        public string GetHookFactory(int pid)
        {
            lock (_hookFactories)
                return _hookFactories.ContainsKey(pid) ? _hookFactories[pid] : null;
        }

        /// <summary>
        /// Publishes the factories on the HookFactory channel, starts the program in its own
        /// folder and raises TestComplete on the form's thread when it ends.
        /// </summary>
        public Process StartStressTest(string exepath, HookFactory factories, Form parentWin, HandleRedirectedData captureLog, StressControl control)
        {
            IConfig globals = ((IConfigurationService)new ServiceFactoryClass().GetService("config")).GetConfig("DORVODORGlobals");
            string uri = "HookFactory_" + Guid.NewGuid().ToString("N");
            RemotingServices.Marshal(factories, uri);
            string url = string.Format("tcp://{0}:{1}/{2}", globals.GetValue("HostHandshakeServer"), globals.GetValue("HookFactoryTcpPort"), uri);

            Process process = new Process();
            process.StartInfo = new ProcessStartInfo(Path.GetFullPath(exepath))
            {
                WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(exepath)),
                UseShellExecute = false,
                RedirectStandardOutput = captureLog != null,
            };
            if (captureLog != null)
                process.OutputDataReceived += (sender, e) => { if (e.Data != null) captureLog(e.Data); };
            process.EnableRaisingEvents = true;
            process.Exited += (sender, e) => RaiseTestComplete(parentWin, control);
            lock (_hookFactories)
            {
                process.Start();
                _hookFactories[process.Id] = url;
            }
            if (captureLog != null)
                process.BeginOutputReadLine();
            return process;
        }

        private static void RaiseTestComplete(Form parentWin, StressControl control)
        {
            MethodInvoker raise = () => ((IEventService)new ServiceFactoryClass().GetService("event"))
                .Raise("TestComplete", new InteropEnumerable(new object[] { control }));
            if (parentWin != null)
                parentWin.BeginInvoke(raise);
            else
                raise();
        }
    }

    public static class HandshakeServerFactory
    {
        public const string PipeName = "HandshakeServer";

        /// <summary>
        /// Starts the executive's handshake server: served over TCP remoting on the port, and
        /// seen through the named pipe.
        /// </summary>
        public static IHandshakeServer GetHandshakeServer(int port)
        {
            HandshakeServer server = new HandshakeServer();
            IDictionary properties = new Hashtable();
            properties["name"] = "HandshakeServerChannel";
            properties["port"] = port;
            ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(),
                new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full }), false);
            RemotingServices.Marshal(server, PipeName);

            Thread listener = new Thread(() =>
            {
                while (true)
                {
                    using (NamedPipeServerStream pipe = new NamedPipeServerStream(PipeName, PipeDirection.Out, NamedPipeServerStream.MaxAllowedServerInstances))
                        pipe.WaitForConnection();
                }
            });
            listener.IsBackground = true;
            listener.Start();
            return server;
        }

        /// <summary>
        /// The executive's handshake server, reached over a client channel with the properties.
        /// </summary>
        public static IHandshakeServer GetRemoteHandshakeServer(string url, IDictionary channelProperties)
        {
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            if (channelProperties.Contains("typeFilterLevel"))
                serverProvider.TypeFilterLevel = (TypeFilterLevel)channelProperties["typeFilterLevel"];
            ChannelServices.RegisterChannel(new TcpChannel(channelProperties, new BinaryClientFormatterSinkProvider(), serverProvider), false);
            return (IHandshakeServer)Activator.GetObject(typeof(IHandshakeServer), url);
        }
    }
}
