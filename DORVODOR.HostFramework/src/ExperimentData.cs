/*
 * Holds the descriptive metadata of a stress package, filled by ExperimentLoader from the
 * package's StressDetails section and from test.exe's configuration. Strings start empty, so keys
 * missing from the config leave empty values, not nulls.
 */
namespace DORVODOR.HostFramework
{
   using System;
   using System.Windows.Forms;
   using DORVODOR.ConfigService;

   /// <summary>
   /// This class contains the data associated with an Experiment
   /// </summary>
   public class ExperimentData
   {
      string _name = "";
      string _version = "";
      string _description = "";
      string _businterface = "";
      /// <summary>
      /// Captured when the object is built and kept whenever the config has no Date key or its
      /// value fails to parse.
      /// </summary>
      DateTime _dateCreated = DateTime.Now;
      /// <summary>
      /// Stays null unless test.exe's config has a "stressid" sub-config. The beta expiration check
      /// reads "betaexpiration" and "guid" from it.
      /// </summary>
      IConfig _identificationConfig;

      /// <summary>
      /// Null when the StressDetails section has no configview key; otherwise the experiment folder
      /// joined with that value.
      /// </summary>
      public string StressConfigViewPath
      {
         get;
         set;
      }

      public string StressConfigFilePath
      {
         get;
         set;
      }

      public string Name
      {
         get
         {
            return _name;
         }
         set
         {
            _name = value;
         }
      }

      public string Version
      {
         get
         {
            return _version;
         }
         set
         {
            _version = value;
         }
      }

      public string Description
      {
         get
         {
            return _description;
         }
         set
         {
            _description = value;
         }
      }

      public string BusInterface
      {
         get
         {
            return _businterface;
         }
         set
         {
            _businterface = value;
         }
      }

      public DateTime DateCreated
      {
         get
         {
            return _dateCreated;
         }
         set
         {
            _dateCreated = value;
         }
      }

      public IConfig IdentificationConfig
      {
         get
         {
            return _identificationConfig;
         }
         set
         {
            _identificationConfig = value;
         }
      }

   }
}
