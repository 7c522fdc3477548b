// Stand-in for the host SDK's plug-in contracts. The host sets PluginManager when it loads a plug-in,
// calls Init once, DataUpdate on every tick, and End when it closes.
using GameReaderCommon;

namespace SimHub.Plugins
{
    public interface IPlugin
    {
        PluginManager PluginManager { get; set; }

        void Init(PluginManager pluginManager);
        void End(PluginManager pluginManager);
    }

    public interface IDataPlugin : IPlugin
    {
        void DataUpdate(PluginManager pluginManager, ref GameData data);
    }
}
