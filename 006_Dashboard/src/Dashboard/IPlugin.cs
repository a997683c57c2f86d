/*
 * Plugin contract. A plugin raises SettingChangedEvent, exposes its DLL info, and handles
 * restoring or checking defaults, export and import through an untyped resource, and alias
 * commands.
 */
namespace Dashboard
{
    public interface IPlugin
    {
        event SettingChangedEventHandler SettingChangedEvent;

        ItemDLLInfo DLLInfo
        {
            get;
        }

        bool RestoreDefault();
        bool IsDefault();
        bool ExportSettings(object targetResource);
        bool ImportSettings(object targetResource);
        int PDAliasCommand(string cmd, string[] args, bool offline);
    }
}
