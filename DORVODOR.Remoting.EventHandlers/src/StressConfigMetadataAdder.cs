/*
 * Overwrites metadata already present on a result writer with values from a config, and never adds
 * new keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using DORVODOR;
using DORVODOR.ResultsService;
using DORVODOR.ConfigService;


namespace DORVODOR.Remoting.EventHandlers
{
    public class StressConfigMetadataAdder : IResultWriterModifier
    {
        private IConfig _cfg;
        public StressConfigMetadataAdder(IConfig config)
        {
            _cfg = config;
        }

        public void Modify(IResultWriter rw)
        {

            //Get the metadata keys already on the writer
            List<string> existingKeys = rw.MetadataKeys().Cast<string>().ToList<string>();
        
            //get the metadata list for the results writter
            Dictionary<string, string> metadataValues = this.GetMetadatas();


            foreach (string key in metadataValues.Keys)
            {
                // Example: writer keys {A, B} and config keys {B, C} set only B; C is skipped.
                if (existingKeys.Contains(key))
                {
                    rw.SetMetadata(key, metadataValues[key]);
                }
            }
        }

        private Dictionary<string, string> GetMetadatas()
        {
            Dictionary<string, string> md = new Dictionary<string, string>();
            foreach (string key in _cfg.GetKeys())    //stress:Metadata
            {
                // A key returned twice by GetKeys makes Dictionary.Add throw ArgumentException.
                md.Add(key, _cfg.GetValue(key));
            }
            return md;
        }
    }
}
