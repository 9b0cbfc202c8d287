// Stand-in for the config service's interfaces (the core library is not here).
using DORVODOR.CoreLib;

namespace DORVODOR.ConfigService
{
    public interface IConfig
    {
        string GetValue(string key);
        void SetValue(string key, string value);
        bool HasKey(string key);
        bool HasSubConfig(string path);
        IConfig GetSubConfig(string path);
        void SetSubConfig(string path, IConfig config);
        void DeleteSubConfig(string path);
        IInteropEnumerable GetKeys();
        IInteropEnumerable GetSubConfigKeys();
    }
}

namespace DORVODOR
{
    using DORVODOR.ConfigService;

    public interface IConfigManager
    {
        IConfig GetConfig(string path);
        string GetSingleSetting(string path, string key);
        void SaveConfig(string path, IConfig pcfg);
        void SetRootPath(string path);
    }

    public interface IConfigurationService
    {
        IConfig GetConfig(string url);
        IConfig NewConfig();
        void SaveConfig(string url, IConfig config);
        void RegisterSchemaHandler(string schema, IConfigManager handler);
    }
}
