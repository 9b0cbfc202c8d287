/*
 * Writes one key/value pair into a config. The pair comes from the constructor or from
 * DispatchFromConfig, which reads it from the "key" and "value" entries of a dispatch config.
 * GetModifiedValues reports the key only after PopulateConfig has run.
 */
namespace DORVODOR.HostFramework
{
   using System;
   using System.Collections.Generic;
   using DORVODOR.NetExceptions;
   using DORVODOR.ConfigService;

   public class SingleValueConfigValuePopulator:IConfigValuePopulator, IDispatcher
   {
      private string _key;
      private string _val;
      private bool _success;

      public SingleValueConfigValuePopulator()
      {
         _success = false;
      }

      public SingleValueConfigValuePopulator(string key, string value)
         : this()
      {
         _key = key;
         _val = value;
      }

      public void PopulateConfig(IConfig config)
      {
         config.SetValue(_key, _val);
         _success = true;
      }

      /// <summary>
      /// Returns an empty list before PopulateConfig has run and a one-item list holding the key
      /// after.
      /// </summary>
      public List<string> GetModifiedValues()
      {
         List<string> ret = new List<string>();
         if ( _success == true )
            ret.Add( _key );

         return ret;
      }

      /// <summary>
      /// Rejects every interface name except "IConfigValuePopulator". On success it overwrites any
      /// key and value set earlier and returns this same instance.
      /// </summary>
      public object DispatchFromConfig(IConfig cfg, string expected_interface)
      {
         if (expected_interface != "IConfigValuePopulator")
            throw new DORVODORDispatcherFactoryError(String.Format("Interface {0} not supported on class 'SingleValueConfigValuePopulator'", expected_interface));

         _key = cfg.GetValue("key");
         _val = cfg.GetValue("value");

         return this;

      }
   }
}
