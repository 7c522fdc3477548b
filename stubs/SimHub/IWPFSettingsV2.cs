// Stand-in for the host's settings-screen contract: the host shows the WPF control in its settings
// area, with the title and icon in its left menu. The control and icon are typed as object here so
// that a plug-in implementing this still loads where WPF is missing (the tests run under Mono).
namespace SimHub.Plugins
{
    public interface IWPFSettingsV2
    {
        string LeftMenuTitle { get; }
        object PictureIcon { get; }

        object GetWPFSettingsControl(PluginManager pluginManager);
    }
}
