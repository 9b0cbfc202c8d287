/*
 * Describes a system configuration template for preview, keeping a file name and an optional
 * config object. Reading Config returns the object last assigned. While none is assigned, each
 * read loads the XML file at Filename again without keeping the result, and assigning null returns
 * to reading the file.
 */
namespace DORVODOR.HostFramework
{
    using Configuration;
    using DORVODOR.ConfigService;

    public class SystemConfigurationTemplatePreviewInformation
    {
        private string _filename;
        private IConfig _config;

        public SystemConfigurationTemplatePreviewInformation(string filename)
        {
            _filename = filename;
        }

        public string Filename
        {
            get
            {
                return _filename;
            }
            set
            {
                _filename = value;
            }
        }

        public string ViewFilename
        {
            get
            {
                return "";
            }
        }
        

        public IConfig Config
        {
            get
            {
                return GetConfig();
            }
            set
            {
                _config = value;
            }
        }

        private IConfig GetConfig()
        {
            IConfig cfg = _config;
            if(cfg == null)
            {
                XmlConfigManager manager = new XmlConfigManager();
                manager.SetRootPath(_filename);
                cfg = manager.GetConfig("");
            }
            return cfg;
        }
    }
}
