/*
 * Wraps one stress test: its configuration objects, executable paths, UI factories and run hooks,
 * filled in by ExperimentLoader rather than by its own constructor. Both Run overloads start the
 * test through the HostFramework singleton's StartStressTest, so the process is created elsewhere.
 * The blocking overload pumps Windows messages until the process exits. The callback overload
 * stores the enumerator, callback and parent form before starting, then reacts to process exit by
 * sending the callback to the form's UI thread. Starting the process and pumping messages are
 * behind protected virtual methods, so a subclass can change either without touching Run.
 */
namespace DORVODOR.HostFramework
{
   using System;
   using System.Collections.Generic;

   using System.Windows;
   using System.Windows.Forms;

   using System.Reflection;
   using System.Threading;

   // Stress-specific
   using DORVODOR.Remoting;
   using DORVODOR.CoreLib;

   using Utility;
   using DORVODOR.ConfigService;

   /// <summary>
   /// An experiment that hosts a stress test.
   /// </summary>

   public class Experiment
   {
      /// <summary>
      /// The callback receives the same enumerator that was passed to the callback overload of Run.
      /// </summary>
      public delegate void ExperimentRunCompleteCallback(IEnumerator<Experiment> exp_enumerator);

      private IConfig _stressConfig;
      private RemoteConfigManager _remoteCfgMgr;

      private string _name = "";
      private string _expFilePath = "";
      private Assembly _customUI;

      private ExperimentData _data;
      /// <summary>
      /// Starts empty. ExperimentLoader.LoadExperimentIntoUI treats a non-empty list as already
      /// loaded and returns early.
      /// </summary>
      private List<IHostUIFactory> _guis = new List<IHostUIFactory>();

      private ExperimentRunCompleteCallback _OnExperimentRunComplete;
      private IEnumerator<Experiment> _ExperimentsEnumerator;
      private Form _parentWin;

      private IConfig _fullConfig;
      string _configFileName = "";


      /// <summary>
      /// Active defaults to true. ProgressWindowFactory stays null until
      /// ExperimentLoader.LoadExperimentIntoUI or ChangeHostUIForLoadedExperiment sets it.
      /// </summary>
      public Experiment()
      {
         Active = true;
         ProgressWindowFactory = null;
      }

      /// <summary>
      /// Busy-waits on HasExited and calls ApplicationDoEvents each pass, so the form keeps
      /// handling messages; it returns only after the stress process has exited.
      /// </summary>
      public virtual void Run(Form parentWin, HandleRedirectedData captureLog)
      {
         StressControl sc = StartStressTest(parentWin, captureLog);

         while (!sc.StressProcess.HasExited)
         {
            ApplicationDoEvents();
         }

      }

      public virtual void Run(Form parentWin,
         HandleRedirectedData captureLog,
         IEnumerator<Experiment> exp_enumerator,
         ExperimentRunCompleteCallback onExperimentrunCompleteCallback)
      {
         // These must be stored before the process starts, because RunComplete reads them and can
         // run as soon as the process exits.
         _ExperimentsEnumerator = exp_enumerator;
         _OnExperimentRunComplete = onExperimentrunCompleteCallback;
         _parentWin = parentWin;

         StressControl sc = StartStressTest(parentWin, captureLog);

         // Without EnableRaisingEvents the Exited event is never raised. A process that exited
         // before the handler was attached has raised it already, so RunComplete is queued here,
         // once a run either way.
         sc.StressProcess.EnableRaisingEvents = true;
         int completed = 0;
         // completed flips from 0 to 1 at most once. If the process exits between attaching the
         // handler and the HasExited check, both Exited and the queued work item fire, and
         // RunComplete still runs just once.
         EventHandler runComplete = (sender, e) => { if (Interlocked.Exchange(ref completed, 1) == 0) RunComplete(sender, e); };
         sc.StressProcess.Exited += runComplete;
         if (sc.StressProcess.HasExited)
            ThreadPool.QueueUserWorkItem(state => runComplete(sc.StressProcess, EventArgs.Empty));
      }

      protected virtual void RunComplete(object obj, EventArgs eventArgs)
      {
         // Called on a non-UI thread. BeginInvoke moves the callback onto the parent form's
         // thread, and EndInvoke blocks until it finishes, so an exception thrown by the callback
         // is rethrown here.
         _parentWin.EndInvoke(_parentWin.BeginInvoke(_OnExperimentRunComplete, _ExperimentsEnumerator));
      }

      protected virtual void ApplicationDoEvents()
      {
         Application.DoEvents();
      }

      protected virtual StressControl StartStressTest(Form parentWin, HandleRedirectedData captureLog)
      {
         return HostFramework.Instance.StartStressTest(this, parentWin, captureLog);
      }


      public bool Active
      {
         get;
         set;
      }

      public HookFactory Hook
      {
         get;
         set;
      }

      public ExperimentData Data
      {
         get { return _data; }
         set { _data = value; }
      }

      public IConfig StressConfig
      {
         get { return _stressConfig; }
         set { _stressConfig = value; }
      }

      public IConfig FullConfig
      {
         get
         {
            return _fullConfig;
         }
         set
         {
            _fullConfig = value;
         }
      }

      public string ConfigFilename
      {
         get
         {
            return _configFileName;
         }
         set
         {
            _configFileName = value;
         }
      }

      public RemoteConfigManager RemoteCfgMgr
      {
         get { return _remoteCfgMgr; }
         set { _remoteCfgMgr = value; }
      }

      public string Name
      {
         get { return _name; }
         set { _name = value; }
      }

      public string ExpFilePath
      {
         get { return _expFilePath; }
         set { _expFilePath = value; }
      }
      /// <summary>
      /// Set only when test64.exe exists in the experiment folder, together with Is64BitCompatible
      /// = true; otherwise it stays null and the flag stays false.
      /// </summary>
      public string Exp64FilePath
      {
         get;
         set;
      }

      public bool Is64BitCompatible
      {
         get;
         set;
      }

      public Assembly CustomUI
      {
         get { return _customUI; }
         set { _customUI = value; }
      }

      public List<IHostUIFactory> GUIs
      {
         get { return _guis; }
         set { _guis = value; }
      }

      /// <summary>
      /// Filters lazily on each enumeration, keeping factories whose Type is exactly "config"
      /// (case-sensitive).
      /// </summary>
      public IEnumerable<IHostUIFactory> ConfigUIs
      {
         get
         {
            foreach (IHostUIFactory g in _guis)
            {
               if (g.Type == "config")
                  yield return g;
            }
         }
      }

      public RemoteOuterloopStreamFactory OuterloopStreamFactory
      {
         get;
         set;
      }

      public ProgressWindowFactory ProgressWindowFactory
      {
         get;
         set;

      }

      public Object Tag
      {
         get;
         set;
      }
   }
}
