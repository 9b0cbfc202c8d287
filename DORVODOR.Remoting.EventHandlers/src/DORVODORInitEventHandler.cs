/*
 * Runs a process's start-up sequence: on the init event it breaks into an attached debugger, adds
 * an assembly resolver for DORVODOR assemblies, tries to add a firewall exception, then looks for
 * an executive. An executive is detected through a local named pipe; if one is found, a handshake
 * server is reached over .NET Remoting TCP and returns a hook factory URL for this process id, and
 * the hook factory's remote objects feed a set of event handlers registered on the inherited event
 * service. With no executive, or when the handshake hits a socket error, a stressconfig file in
 * the working directory becomes the "stress" schema handler instead. The config, event and logging
 * services come from the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.IO.Pipes;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters;

using DORVODOR;
using DORVODOR.Remoting;

using DORVODOR.CoreLib;
using DORVODOR.NetExceptions;
using DORVODOR.ConfigService;


namespace DORVODOR.Remoting.EventHandlers
{
    /// <summary>
    /// The handler handles a setup event that is used to:
    /// 1) Establish the remote reference to the IHookFactory
    /// 
    /// 2) Wire up IEventHandlers for result writers, test warnings and errors, logging, config and metadata
    /// 
    /// If no executive can be attached, a local stress config is used instead.
    /// 
    /// </summary>
    public class DORVODORInitEventHandler : LazyDORVODORUser, IDispatcher, IEventHandler
    {
        /// <summary>
        /// Both names are registration keys on the event service; one result writer handler is
        /// registered for both, and the system and executive metadata handlers also hang off the
        /// setup event.
        /// </summary>
        private const string RESULTS_WRITER_SETUP_EVENT = "rw_setup";
        private const string RESULTS_WRITER_POST_SETUP_EVENT = "rw_post_setup";

        public DORVODORInitEventHandler()
            : base()
        {
        }

        /// <summary>
        /// This constructor is only for unit tests.
        /// </summary>
        /// <param name="configService"></param>
        /// <param name="eventService"></param>
        protected DORVODORInitEventHandler(IConfigurationService configService, IEventService eventService)
            :base()
        {
            // Replaces the inherited services so Handle and its helpers use the supplied ones.
            _ConfigService = configService;
            _EventService = eventService;
        }


        #region IDispatch Members


        /// <summary>
        /// DORVODORInitEventHandler has no configuration.  This means that DispatchFromConfig should only ever work if the interface being expecte is IEventHandler.
        /// 
        /// </summary>
        /// <param name="cfg"></param>
        /// <param name="expect_interface"></param>
        /// <returns></returns>
        public object DispatchFromConfig(IConfig cfg, string expect_interface)
        {

            // Exact, case-sensitive comparison; the cfg argument is never read, and any other
            // interface name throws.
            if (expect_interface != "IEventHandler")
            {
                throw new DORVODORDispatcherFactoryError(String.Format("InitEventHandler does not implement interface {0}", expect_interface));
            }

            return this;
        }


        #endregion


        #region IEventHandler Members


        /// <summary>
        /// Handles the init event.  The args are not used.
        /// </summary>
        /// <param name="args"></param>
        public void Handle(IInteropEnumerable args)
        {
            HandleDebugger();

            // The resolver is added before the remoting steps below, so DORVODOR assemblies loaded
            // while attaching can be found through it.
            AddDomainAssemblyResolver();

            TryEnsureFirewallAllowsThisApp();

            TryAttachExecutive();
            
        }
        #endregion

        private static void HandleDebugger()
        {
            // Stops in the debugger at the start of init only when one is already attached;
            // otherwise this does nothing.
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }


        /// <summary>
        /// This method squeezes out issues with assemblies at runtime.  We always assume that the DORVODOR assemblies
        /// are located in the global setting AssemblyPath and should try and resolve looking in that directory
        /// </summary>
        private static void AddDomainAssemblyResolver()
        {

            // The runtime calls this handler only after its own probing has failed to find an
            // assembly.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// Only used by stuff that uses stress env with the DLL not in the AssemblyPath
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Example: a request for "DORVODOR.Foo, Version=..., Culture=neutral" gives the short
            // name "DORVODOR.Foo", so the handler tries AssemblyPath\DORVODOR.Foo.dll and then
            // AssemblyPath\DORVODOR.Foo.exe.
            string shortName = new AssemblyName(args.Name).Name;



            // Case-sensitive substring test; names without "DORVODOR" fall straight through to
            // null, so the runtime reports its normal failure.
            if (shortName.Contains("DORVODOR"))
            {
                // The handler is static, so it fetches the config service from a new service
                // factory on every resolve rather than using the inherited field.
                IServiceFactory sf = new ServiceFactoryClass();
                IConfigurationService cs = (IConfigurationService)sf.GetService("config");

                // AssemblyPath in the DORVODORGlobals config is the only directory searched.
                string assemblyPath = cs.GetConfig("DORVODORGlobals").GetValue("AssemblyPath");

                string dllPath = Path.Combine(assemblyPath, string.Format("{0}.dll", shortName));
                if (File.Exists(dllPath))
                {
                    try
                    {
                        // A load failure for the .dll is swallowed so the .exe candidate still
                        // gets tried.
                        return Assembly.LoadFrom(dllPath);
                    }
                    catch
                    {
                        //do nothing, its ok to try then fail, we only do this because we don't know if its a dll or an exe
                    }
                }

                string exePath = Path.Combine(assemblyPath, string.Format("{0}.exe", shortName));
                if (File.Exists(exePath))
                {
                    try
                    {
                        return Assembly.LoadFrom(exePath);
                    }
                    catch
                    {
                        //do nothing, its ok to try then fail, we only do this because we don't know if its a dll or an exe
                    }
                }

   
            }

            // Returning null tells the runtime that this handler could not supply the assembly.
            return null;

        }


        /// <summary>
        /// This method makes sure that no firewalls will block the remote events.  In Windows Vista, this matters and
        /// if we can't do it, we will take our chances and just fail under the firewall.
        /// </summary>
        private static void TryEnsureFirewallAllowsThisApp()
        {
            try
            {
                // Loaded by full strong name; if the assembly, type or method is missing, or the
                // call fails, the empty catch lets init continue.
                System.Reflection.Assembly fm = System.Reflection.Assembly.Load("DORVODOR.FirewallManager, Version=6.0.0.0, Culture=neutral, PublicKeyToken=e3fbf819d3c9f33a");
                object firewallManager = fm.CreateInstance("DORVODOR.FirewallManager.WindowsFirewallManager");

                // Late-bound call, so this code needs no compile-time reference to the firewall
                // assembly.
                firewallManager.GetType().InvokeMember("EnsureFirewallExceptionForThisApp", System.Reflection.BindingFlags.InvokeMethod, null, firewallManager, null);

            }
            catch
            {
            }
        }

        /// <summary>
        /// This method handles all of the remote events and things.  It is pretty complicated and rewires the handlers for:
        /// * Receiving the aggregate results writer
        /// * Setting the config manager
        /// * Handling warnings
        /// * Loglines
        /// 
        /// and a bunch of propagating event handlers for events to handle for ping pong on the other side
        /// 
        /// It is all kinda convoluted and should/could be made better.
        /// 
        /// The trick is that all of this is driven by checking for HandshakeServer.  HandshakeServer is an IPC named pipe server that the executive starts and we look
        /// for it to try and attach to any remote object fabric in the event service, etc.
        /// </summary>
        private void TryAttachExecutive()
        {

            // Becomes true only when the executive's named pipe accepts a connection.
            bool attachToRemote = false;

            NamedPipeClientStream pipeClient = null;
            try
            {
                //Try and locate the named pipe the executive made.  If its there, then attach
                //the remote objects
                pipeClient = new NamedPipeClientStream(".", "HandshakeServer", PipeDirection.In);
                using (pipeClient)
                {
                    // Waits at most 250 ms on the local machine's "HandshakeServer" pipe; nothing
                    // is read, because a successful connection alone shows the executive is
                    // running.
                    pipeClient.Connect(250);
                    pipeClient.Close();
                    pipeClient.Dispose();

                    attachToRemote = true;

                }

            }
            catch (TimeoutException)
            {
                // A timeout means no executive is running; only TimeoutException is caught here,
                // so other Connect failures propagate out of this method.
                if (pipeClient != null)
                {
                    pipeClient.Dispose();

                }
            }

            if (attachToRemote)
            {
                //Setup the remote connection and all of the events we handshake with.
                IConfig cfg = _ConfigService.GetConfig("DORVODORGlobals");
                string handshakeUrl = GetHandshakeURL(cfg);

                try
                {

                    // A SocketException anywhere from here through the attach steps below switches
                    // to the local stressconfig fallback; other exceptions propagate.
                    IHandshakeServer handshakeServer = GetRemoteHandshakeServer(handshakeUrl);

                    //In case someone gets there first or something.  Defensive
                    if (handshakeServer != null && handshakeServer.IsHandshake())
                    {
                        // Reached only when the server answers as a handshake server; otherwise
                        // the method returns with nothing attached and no local fallback. The
                        // server maps this process id to a hook factory URL, and a null or empty
                        // reply falls back to local config.
                        string hookFactoryUrl = GetHookFactoryURL(handshakeServer);

                        //If we get a valid URL, then attach the stuff, otherwise dont.
                        if (!String.IsNullOrEmpty(hookFactoryUrl))
                        {
                            // The port comes from HookFactoryTcpPort in the same DORVODORGlobals
                            // config.
                            int port = GetHookPort(cfg);

                            // Creating the proxy does not contact the server; the first GetObjects
                            // call in the attach steps is where a connection failure shows up as a
                            // SocketException.
                            HookFactory hookFactory = GetRemoteHookFactory(hookFactoryUrl, port);

                            //Add event handler for propagating a RW (later on rw_setup and rw_post_seutp
                            AttachRemoteResultWriterCreationEventHandler(hookFactory);
                            AttachRemoteTestErrorEventHandler(hookFactory);
                            AttachRemoteTestWarningEventHandler(hookFactory);

                            // From here on, "stress" config lookups go to the executive's remote
                            // config manager.
                            AttachRemoteStressConfig(hookFactory);

                            AttachRemoteLogEventHander(hookFactory);

                            AttachShowProgressWindowEventHandler(hookFactory);
                            HookGuiOverrideEvent(hookFactory);
                            HookProgressWindowEvents(hookFactory);

                            // pass_fail_status is forwarded to every remote event propagator that
                            // the hook factory returns.
                            PropagateEventToHost<AsynchronousPropagatingEventHandler>(hookFactory, "pass_fail_status");

                            AttachRemoteSystemConfiguration();

                            // The last step, and the only one that queries the handshake server
                            // again instead of the hook factory.
                            AddExecutiveMetadataEventHandlers(handshakeServer);

                        }
                        else
                        {
                            // The expectation was that we'd attach remote but could not, fallback and try to atta a local one
                            FailedToAttachExecutive();
                        }
                    }
                }
                catch (SocketException)
                {
                    // The expectation was that we'd attach remote but could not, fallback and try to atta a local one
                    FailedToAttachExecutive();
                }
            }
            else
            {
                // No executive was found, fallback and try to atta a local one
                FailedToAttachExecutive();
            }
        }

        private void HookGuiOverrideEvent(HookFactory hookFactory)
        {
            // This is the only event here that uses the synchronous propagator, which calls
            // RaiseEvent directly inside Handle.
            PropagateEventToHost<SynchronousPropagatingEventHandler>(hookFactory, "override_result_gui");
        }

        private void HookProgressWindowEvents(HookFactory hookFactory)
        {
            // Each of the three progress window events gets its own set of propagators, one per
            // remote propagator object.
            PropagateEventToHost<AsynchronousPropagatingEventHandler>(hookFactory, "progress_window_set_percent");
            PropagateEventToHost<AsynchronousPropagatingEventHandler>(hookFactory, "progress_window_set_time_remaining");
            PropagateEventToHost<AsynchronousPropagatingEventHandler>(hookFactory, "progress_window_set_done");
        }

        private static string GetHandshakeURL(IConfig cfg)
        {
            // Both values are read as strings and inserted unchanged; a missing value leaves its
            // slot empty in the URL.
            string handshakeServer = cfg.GetValue("HostHandshakeServer");
            string handshakePort = cfg.GetValue("HostHandshakePort");

            string handshakeUrl = String.Format("tcp://{0}:{1}/HandshakeServer", handshakeServer, handshakePort);

            return handshakeUrl;
        }


        private IHandshakeServer GetRemoteHandshakeServer(string url)
        {

            // port 0 is used to circumvent the problem of the plugins listening
            // on the same port number

            IDictionary channelProperties = MakeChannelProperties(port: 0);

            // Client channel properties with port 0 and a fresh unique name are passed to the
            // factory together with the URL.
            return HandshakeServerFactory.GetRemoteHandshakeServer(url, channelProperties);


        }


        private HookFactory GetRemoteHookFactory(String url, int port)
        {

            // Calls over this channel use the binary formatter.
            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();

            IDictionary channelProperties = MakeChannelProperties(port);


            IChannel chan = new TcpClientChannel(channelProperties, clientProvider);

            // Registered with ensureSecurity false; each call registers one more channel, which
            // the unique name from MakeChannelProperties allows.
            ChannelServices.RegisterChannel(chan, false);

            // Activator.GetObject returns a proxy for the well-known object at the URL without
            // making a network call.
            HookFactory hookFactory = (HookFactory)Activator.GetObject(typeof(HookFactory),
                                                                       url);

            return hookFactory;
        }

        private static string GetHookFactoryURL(IHandshakeServer handshakeServer)
        {
            // The current process id is the key the executive uses to pick this process's hook
            // factory.
            int pid = Process.GetCurrentProcess().Id;

            string hookFactoryUrl = handshakeServer.GetHookFactory(pid);
            return hookFactoryUrl;
        }

        private static int GetHookPort(IConfig cfg)
        {
            // A missing setting converts to 0, and a non-numeric one throws FormatException.
            return Convert.ToInt32(cfg.GetValue("HookFactoryTcpPort"));
        }

        /// <summary>
        /// Hook into our local stress system so that it knows where to query the remote one for config overrides.
        /// </summary>
        /// <param name="hookFactory"></param>
        private void AttachRemoteStressConfig(HookFactory hookFactory)
        {
            // Only the first "rem_config" object is used; an empty array throws
            // IndexOutOfRangeException, and an object that is not an IConfigManager throws
            // InvalidCastException.
            object[] objects = hookFactory.GetObjects("rem_config");
            IConfigManager rcm = (IConfigManager)objects[0];

            // The local fallback registers under the same schema name, so in either case "stress"
            // lookups have one handler.
            _ConfigService.RegisterSchemaHandler("stress", rcm);
            
        }

        /// <summary>
        /// Attach a simple event handler that adds remote system metadata to the stream
        /// </summary>
        private void AttachRemoteSystemConfiguration()
        {
            AddSystemConfigurationMetadataEventHandler addMD = new AddSystemConfigurationMetadataEventHandler();
            // Registered on the setup event after the result writer handler and before the
            // executive metadata handlers.
            _EventService.RegisterHandler(RESULTS_WRITER_SETUP_EVENT, addMD);
        }


        private void AttachRemoteTestWarningEventHandler(HookFactory hookFactory)
        {
            // The warning handler and the error handler both read the "rem_testerror" remote
            // object on each event.
            TestWarningEventHandler testWarning = new TestWarningEventHandler(hookFactory);

            _EventService.RegisterHandler("test_warning", testWarning);

        }

        private void AttachRemoteTestErrorEventHandler(HookFactory hookFactory)
        {

            TestErrorEventHandler testError = new TestErrorEventHandler(hookFactory);

            _EventService.RegisterHandler("test_error", testError);

        }


        private void AttachRemoteResultWriterCreationEventHandler(HookFactory hookFactory)
        {

            // One instance serves both setup events, so the streams it collects on one call are
            // still there on the next.
            ResultWriterEventHandler resultwriterEventToPropagate = new ResultWriterEventHandler(hookFactory);

            _EventService.RegisterHandler(RESULTS_WRITER_SETUP_EVENT, resultwriterEventToPropagate);

            _EventService.RegisterHandler(RESULTS_WRITER_POST_SETUP_EVENT, resultwriterEventToPropagate);


        }

        //This is the registration of the CONSUMER of the rem
        private void AttachRemoteLogEventHander(HookFactory hookFactory)
        {

            // Registered for logger_setup, which delivers the log handler manager that the remote
            // log handlers are added to.
            LogHandlerEventHandler logHandler = new LogHandlerEventHandler(hookFactory);
            _EventService.RegisterHandler("logger_setup", logHandler);

            //Add is board cast to all registered loghandlers in the event service.  this will include guiLogger
            //which we don't want to turn off since it doesn't write to disk.  We don't know how to send across the
            //guiLogger pointer when we see it either, so just let that guy be and move along.
            try
            {
                // Late-bound, so a logging service without EnableHAFMode, or a failing call, is
                // ignored.
                _LoggingService.GetType().InvokeMember("EnableHAFMode", BindingFlags.InvokeMethod,
                    null, _LoggingService, null);
            }
            catch 
            {
            }
        }


        /// <summary>
        /// PropagatingEventHandlers are used to propate events to other guys
        /// </summary>
        /// <param name="hookFactory"></param>
        /// <param name="eventName"></param>
        private void PropagateEventToHost<TPropagator>(HookFactory hookFactory, string eventName) 
            where TPropagator:PropagatingEventHandler, new()
        {
            // Queried once at registration; the array can hold several propagators, and an empty
            // array registers nothing for this event.
            object[] objects = hookFactory.GetObjects("rem_eventpropagate");

            foreach (IEventPropagator eventProp in objects)
            {
                // A new propagator is created per remote object, so N remote propagators mean N
                // handlers on this event name.
                TPropagator eventToPropagate = new TPropagator();

                eventToPropagate.Handler = eventProp;

                // The event name is stored so the remote side is told which event to raise.
                eventToPropagate.EventName = eventName;

                _EventService.RegisterHandler(eventName, eventToPropagate);
            }



        }

        private void AttachShowProgressWindowEventHandler(HookFactory hookFactory)
        {
            // Registered for show_progress_window only.
            ShowProgressWindowEventHandler eventToPropagate = new ShowProgressWindowEventHandler(hookFactory);

            _EventService.RegisterHandler("show_progress_window", eventToPropagate);

        }


        /// <summary>
        /// The goal here is to register an event handler for each piece of data that needs to be added to the stream header
        /// 
        /// Once the event is fired, all of the event handlers are called and the event should be added.
        /// 
        /// </summary>
        /// <param name="handshakeServer"></param>
        protected void AddExecutiveMetadataEventHandlers(IHandshakeServer handshakeServer)
        {
            // Values are read once, here; a later change on the executive side does not reach
            // handlers that are already registered.
            string[] keys = handshakeServer.GetMetadataKeys();

            foreach (string key in keys)
            {
                //Get the string value from the handshake server, then create an event handler to add it
                //to the result writer
                string value = handshakeServer.GetMetadata(key);

                // The lock state is read per key from the handshake server.
                AddMetadataEventHandler handler = new AddMetadataEventHandler(key, value, handshakeServer.IsMetadataLocked(key));

                _EventService.RegisterHandler(RESULTS_WRITER_SETUP_EVENT, handler);
            }



        }


        /// <summary>
        /// Creates the hashtable that supports the constructors for a remoting channel.
        /// </summary>
        /// <returns></returns>
        private static IDictionary MakeChannelProperties(int port)
        {
            IDictionary channelProperties = new Hashtable();
            // The port is passed as given: 0 for the handshake channel, HookFactoryTcpPort for the
            // hook factory channel.
            channelProperties["port"] = port;
            
            //kind of a magic trick to provide a unique name.
            string name = Guid.NewGuid().ToString();
            // Registered channel names must be unique, so a new GUID per call lets several
            // channels be registered in one process.
            channelProperties["name"] = name;
            //Low deserialization keeps a peer on this channel from sending arbitrary objects;
            //the calls that reach this process carry plain arguments.
            channelProperties["typeFilterLevel"] = TypeFilterLevel.Low;

            channelProperties["exclusiveAddressUse"] = false;
            
            return channelProperties;
        }

        /// <summary>
        /// If we did not receive a localhost handshake server, we wwant to determine if its OK to run in local mode, 
        /// and if so, do it!
        /// 
        /// This only works for local stressconfig files
        /// </summary>
        private void FailedToAttachExecutive()
        {
            // Every failure path ends here, so the local config is the only fallback.
            TryToAttachLocalStressConfig();
        }



        private void TryToAttachLocalStressConfig()
        {
            // Paths are relative to the current working directory; the .xml file wins when both
            // files exist.
            string schemaPath = string.Empty;

            //psource config uses xml, psource uses stressconfig
            if (File.Exists("stressconfig.xml"))
            {
                schemaPath = "xml://stressconfig.xml/StressConfig/Configs";
            }
            else if (File.Exists("stressconfig.scg"))
            {
                schemaPath = "scg://stressconfig.scg/StressConfig/Configs";
            }

            // With neither file present, nothing is registered and this class supplies no "stress"
            // handler.
            if (!String.IsNullOrEmpty(schemaPath))
            {
                IConfig stressConfig = _ConfigService.GetConfig(schemaPath);

                // Wraps the loaded config so that GetConfig("") returns it whole and other paths
                // return sub-configs.
                StressConfigManager scm = new StressConfigManager(stressConfig);

                _ConfigService.RegisterSchemaHandler("stress", scm);

            }
        }
    }
}
