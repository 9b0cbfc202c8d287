/*
 * Acts as the process-wide host that starts stress test programs through a handshake server and
 * manages the key/value metadata and session ID that server carries. Init must run first. It reads
 * the handshake and hook-factory ports from the DORVODORGlobals config, creates the handshake
 * server and registers a local-only TCP remoting channel. Every later call goes through the
 * handshake server it stored. StartStressTest assembles the named remote factories the launched
 * program can reach, chooses which experiment file to run from the OS and installed Python
 * bitness, and returns a StressControl whose flags the results stream factory updates. Metadata
 * keys set here are tracked in a list that ClearMetadata and GetMetadata depend on, while the
 * session ID lives under a reserved key that only the session methods write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;

using DORVODOR.ConfigService;
using DORVODOR.CoreLib;
using DORVODOR.CoreData;
using DORVODOR.NetExceptions;
using DORVODOR.ResultsService;
using DORVODOR.Remoting;
using DORVODOR.TestVerification;
using Utility;

namespace DORVODOR.HostFramework
{
    public class HostFramework
    {
        /// <summary>
        /// Reserved metadata key for the current session; SetMetadata rejects it, so only
        /// BeginSession and EndSession change it.
        /// </summary>
        public const string SESSION_ID_METADATA_KEY = "SessionID";

        #region Singleton
        private static HostFramework instance = null;
        private static readonly Object padlock = new Object();

        /// <summary>
        /// Creates the single instance on first access. The lock is taken on every read, so two
        /// threads arriving together still share one instance.
        /// </summary>
        public static HostFramework Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new HostFramework();
                    }
                    return instance;
                }
            }
        }
        #endregion

        #region Data
        protected IHandshakeServer _handshakeServer = null;
        protected bool initialized = false;
        private ILogger _logger;
        #endregion

        #region Methods
        /// <summary>
        /// Protected so that subclasses can exist, for example to override GetUniqueSessionID;
        /// other callers go through Instance.
        /// </summary>
        protected HostFramework()
        {
        }

        /// <summary>
        /// Sets up the handshake server and remoting channel once per instance; later calls return
        /// at once. The flag is set only after every step has succeeded, so if a step throws, the
        /// next call runs all the steps again.
        /// </summary>
        public void Init()
        {
            if (initialized)
            {
                return;
            }

            ServiceFactory sf = new ServiceFactoryClass();
            IConfigurationService cs = (IConfigurationService)sf.GetService("config");

            IConfig hostconfig = cs.GetConfig("DORVODORGlobals");

            // Both ports are read as strings and converted with Convert.ToInt32, which throws
            // FormatException when a value is not numeric.
            string handshakePort = hostconfig.GetValue("HostHandshakePort");
            string hookFactoryPort = hostconfig.GetValue("HookFactoryTcpPort");

            ILoggingService logservice = (ILoggingService)sf.GetService("log");
            _logger = logservice.GetLogger("HostAutomation");

            _handshakeServer = HandshakeServerFactory.GetHandshakeServer(Convert.ToInt32(handshakePort));

            // The channel both calls and serves remote objects with binary formatting and listens
            // on the hook-factory port. It lets other sockets share that port (exclusiveAddressUse
            // false) and refuses requests that do not come from this machine (rejectRemoteRequests
            // true).
            IDictionary channelProperties = new Hashtable();
            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            channelProperties["name"] = "HookFactoryChannel";
            channelProperties["port"] = Convert.ToInt32(hookFactoryPort);
            channelProperties["exclusiveAddressUse"] = false;
            channelProperties["rejectRemoteRequests"] = true;

            TcpChannel channel = new TcpChannel(channelProperties, clientProvider, serverProvider);
            ChannelServices.RegisterChannel(channel, false);

            initialized = true;
        }

        /// <summary>
        /// Runs Init, which does nothing if it has already run, and then records the host name and
        /// version on the handshake server. These keys go straight to the server rather than
        /// through SetMetadata, so they are not tracked: ClearMetadata leaves them in place and
        /// GetMetadata throws HostMetadataNotFoundException for them.
        /// </summary>
        public void Init(string hostName, string hostVersion)
        {
            Init();
            _handshakeServer.SetMetadata("Executive_Name", hostName);
            _handshakeServer.SetMetadata("Executive_Version", hostVersion);
        }

        public static void InitializeSupportApplication()
        {

        }

        /// <summary>
        /// Launches an experiment and returns its StressControl. Requires Init to have run, since
        /// the handshake server and logger are created there. The HookFactory maps fixed names to
        /// the factories the launched program can request. The progress-window and aggregate-stream
        /// factories are registered only when the experiment supplies them.
        /// </summary>
        public StressControl StartStressTest(Experiment ex, Form parentWin, HandleRedirectedData captureLog)
        {
            HookFactory factories;
            StressControl control;

            factories = new HookFactory();

            control = new StressControl();

            RemoteResultsStreamFactory fac = new RemoteResultsStreamFactory(ex, control);
            factories.Register("rem_stream", fac);
            factories.Register("rem_config", new RemoteConfigManagerFactory(ex.RemoteCfgMgr));
            factories.Register("rem_testerror", new RemoteTestErrorManagerFactory(ex, parentWin));
            factories.Register("rem_eventpropagate", new RemoteEventPropagatorFactory(parentWin, control));
            factories.Register("rem_loghandler", new RemoteLogHandlerFactory());

            if (ex.ProgressWindowFactory != null)
            {
                factories.Register("rem_progresswindow", ex.ProgressWindowFactory);
            }

            if (ex.OuterloopStreamFactory != null)
            {
                factories.Register("rem_aggregate_stream", ex.OuterloopStreamFactory);
            }

            // The results stream factory calls this each time it hands out a stream. It marks that
            // a results writer exists and returns the delegate the stream runs on Dispose, which
            // marks the results as committed. ResultsWriterCreated therefore turns true at the
            // first stream request, and ResultsCommitted turns true when a stream is disposed.
            fac.OnCreate = delegate
                               {
                                   control.ResultsWriterCreated = true;
                                   return delegate { control.ResultsCommitted = true; };
                               };

            // Both flags start false for this run; only the callbacks above set them.
            control.ResultsCommitted = false;
            control.ResultsWriterCreated = false;
            control.Hooks = factories;

            // Chosen below: on a 32-bit OS always ExpFilePath; on a 64-bit OS either file,
            // depending on the experiment's 64-bit support and the installed Pythons.
            string specificExpFile;

            // figure out whether the user has a 64 bit OS
            if (BitnessHelpers.RunningOn64BitOS())
            {
                // Need the information on each python version
                PythonInformation python25 = PythonHelpers.Instance.Python25Information;
                PythonInformation python26 = PythonHelpers.Instance.Python26Information;
                PythonInformation python27 = PythonHelpers.Instance.Python27Information;

                if (ex.Is64BitCompatible)
                /**( We know there is a stress_config~.py we can use. Now we have to figure out
                        a) which Pythons are installed (and how)
                        b) which stress_config is compatable with this python
                 */
                {
                    // For a 64-bit compatible experiment, at least one of Python26 or Python27
                    // must exist; Python25 is not considered on this path.
                    if (!python26.Exists && !python27.Exists)
                    {
                        throw new HostFrameworkException(String.Format("Can't run experiment {0} because it relies on either Python26 or Python 2.7 x64 and neither could not be found.", ex.Name));
                    }
                    else
                    {
                        // Parsed as (26 exists and is not 64-bit) or (27 exists and is not
                        // 64-bit), so any existing non-64-bit Python26 or Python27 selects the
                        // 32-bit file. Example: Python26 present as 32-bit and Python27 present as
                        // 64-bit picks ExpFilePath. Exp64FilePath is used only when every one of
                        // the two that exists is 64-bit.
                        if (python26.Exists && python26.Bitness != PythonBitness.python64 ||
                            python27.Exists && python27.Bitness != PythonBitness.python64)
                        {
                            specificExpFile = ex.ExpFilePath;
                        }
                        else
                        {
                            specificExpFile = ex.Exp64FilePath;
                        }
                    }
                }
                else
                /**( We know there is a stress_config.py we can use, although no stress_config~.py is available.
                        a) if 64 only python is intstalled, we cant use this stress_config.py, and if a 64-bit only python is
                        installed, we're asking for trouble.
                        b) if only 32 bit python is installed, we can use this python - and we should warn the user about this
                        situation (if the stress package uses numpy, we'll only catch it when we can't import is in python)
                 * */
                {
                    // Each flag is true only for a Python that both exists and reports 32-bit.
                    bool has25_x86 = python25.Bitness == PythonBitness.python32 && python25.Exists;
                    bool has26_x86 = python26.Bitness == PythonBitness.python32 && python26.Exists;
                    bool has27_x86 = python27.Bitness == PythonBitness.python32 && python27.Exists;

                    // Exactly one 32-bit Python gives a warning that names it, none gives an
                    // exception, and two or three give no message. In every case that does not
                    // throw, the 32-bit ExpFilePath is run.
                    if (has25_x86 && !has26_x86 && !has27_x86)
                    {
                        _logger.Log(String.Format("Experiment {0} is not 64-bit compatible and only Python25 both exists and is x86. If the stress package requires Python26 or 27, it will crash.", ex.Name), LogLevel.Warn, LogType.Normal);
                    }
                    else if (!has25_x86 && has26_x86 && !has27_x86)
                    {
                        _logger.Log(String.Format("Experiment {0} is not 64-bit compatible and only Python26 both exists and is x86. If the stress package requires Python25 or 27, it will crash.", ex.Name), LogLevel.Warn, LogType.Normal);
                    }
                    else if (!has25_x86 && !has26_x86 && has27_x86)
                    {
                        _logger.Log(String.Format("Experiment {0} is not 64-bit compatible and only Python27 both exists and is x86. If the stress package requires Python25 or 26, it will crash.", ex.Name), LogLevel.Warn, LogType.Normal);
                    }
                    else if (!has25_x86 && !has26_x86 && !has27_x86)
                    {
                        throw new HostFrameworkException(String.Format("Can't run experiment {0} because it is not 64-bit compatible and the only recognized Pythons on the system are 64-bit", ex.Name));
                    }
                    specificExpFile = ex.ExpFilePath;
                }
            }
            else
            {
                specificExpFile = ex.ExpFilePath;
            }

            // The handshake server launches the chosen file with the hook factories, parent form,
            // log capture delegate and this control. The returned process is stored so callers can
            // wait on it.
            control.StressProcess = _handshakeServer.StartStressTest(specificExpFile, factories, parentWin, captureLog, control);

            return control;
        }

        /// <summary>
        /// Launches an executable with hook factories supplied by the caller. No results stream
        /// callback is wired here, so after the reset nothing in this method sets
        /// ResultsWriterCreated or ResultsCommitted. Requires Init to have run.
        /// </summary>
        public StressControl StartStressTest(string exepath, HookFactory factories, Form parentWin, HandleRedirectedData captureLog)
        {
            StressControl control = new StressControl();
            control.Hooks = factories;
            control.ResultsCommitted = false;
            control.ResultsWriterCreated = false;
            control.StressProcess = _handshakeServer.StartStressTest(exepath, factories, parentWin, captureLog, control);
            return control;
        }

        public bool Initialized
        {
            get { return initialized; }
        }

        /// <summary>
        /// Sets a metadata value on the handshake server and remembers the key once, however often
        /// it is set, so ClearMetadata and GetMetadata can find it. Passing the session ID key
        /// throws RestrictedMetadataException.
        /// </summary>
        public void SetMetadata(string key, string value)
        {
            if (key == SESSION_ID_METADATA_KEY)
            {
                throw new RestrictedMetadataException(key);
            }

            _handshakeServer.SetMetadata(key, value);

            if (!metadataKeys.Contains(key))
            {
                metadataKeys.Add(key);
            }
        }

        /// <summary>
        /// Removes only keys set through SetMetadata; the session ID and the Executive_Name and
        /// Executive_Version values from Init stay on the server.
        /// </summary>
        public void ClearMetadata()
        {
            foreach (string key in metadataKeys)
            {
                _handshakeServer.RemoveMetadata(key);
            }
            metadataKeys.Clear();
        }

        /// <summary>
        /// Passes any key to the server, tracked or not; List.Remove on an untracked key simply
        /// returns false.
        /// </summary>
        public void RemoveMetadata(string key)
        {
            _handshakeServer.RemoveMetadata(key);
            metadataKeys.Remove(key);
        }

        /// <summary>
        /// Throws for any key not set through SetMetadata, even when the handshake server holds it,
        /// as it does for the session ID or host name keys.
        /// </summary>
        public string GetMetadata(string key)
        {
            if (!metadataKeys.Contains(key))
            {
                throw new HostMetadataNotFoundException(key);
            }

            return _handshakeServer.GetMetadata(key);
        }

        /// <summary>
        /// The lock methods pass straight to the handshake server and neither consult nor change
        /// the tracked key list.
        /// </summary>
        public void LockMetadata(string key)
        {
            _handshakeServer.LockMetadata(key);
        }

        public void UnlockMetadata(string key)
        {
            _handshakeServer.UnlockMetadata(key);
        }

        public bool IsMetadataLocked(string key)
        {
            return _handshakeServer.IsMetadataLocked(key);
        }

        public List<string> GetLockedMetadataKeys()
        {
            return _handshakeServer.GetLockedMetadataKeys();
        }

        /// <summary>
        /// An empty sessionID means no session is open. Starting a second session before EndSession
        /// throws SessionInProgressException; otherwise a new ID is stored here and published under
        /// the reserved key.
        /// </summary>
        public void BeginSession()
        {
            if (sessionID != String.Empty)
            {
                throw new SessionInProgressException();
            }

            sessionID = GetUniqueSessionID();
            _handshakeServer.SetMetadata(SESSION_ID_METADATA_KEY, sessionID);
        }

        public string GetCurrentSessionID()
        {
            if (sessionID == String.Empty)
            {
                throw new NoSessionInProgressException("get current session ID");
            }

            return sessionID;
        }

        /// <summary>
        /// Clears the local ID before removing the server key; calling it while no session is open
        /// throws.
        /// </summary>
        public void EndSession()
        {
            if (sessionID == String.Empty)
            {
                throw new NoSessionInProgressException("end the current session");
            }

            sessionID = String.Empty;
            _handshakeServer.RemoveMetadata(SESSION_ID_METADATA_KEY);
        }

        /// <summary>
        /// Returns a new GUID string on each call; it is virtual so subclasses can supply their own
        /// IDs.
        /// </summary>
        protected virtual string GetUniqueSessionID()
        {
            return Guid.NewGuid().ToString();
        }
        #endregion
        
        #region Data
        /// <summary>
        /// String.Empty is the no-session state that every session method checks.
        /// </summary>
        private string sessionID = String.Empty;
        /// <summary>
        /// Keys set through SetMetadata, without duplicates; the server's own key set can hold
        /// more.
        /// </summary>
        private List<string> metadataKeys = new List<string>();
        #endregion
    }
}
