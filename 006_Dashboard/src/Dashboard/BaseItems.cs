/*
 * Base of every item plugin (PluginDLL), sub item and main item. The defaults fit an item that
 * overrides nothing: nothing to restore, no commands. The host subscribes SettingChangedEvent and
 * the handler reaches the plugin through SetSettingChangedEvent. The "Default" command a running
 * instance sends restores the item's defaults for every plugin.
 */
namespace Dashboard
{
    public class BaseItems : IPlugin
    {
        public BaseItems()
        {
        }

        public ItemDLLInfo DLLInfo { get; } = new ItemDLLInfo();

        public event SettingChangedEventHandler SettingChangedEvent
        {
            add { SetSettingChangedEvent(value); }
            remove { }
        }

        public virtual void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
        }

        public virtual bool RestoreDefault() => true;

        public virtual bool IsDefault() => true;

        public virtual bool ExportSettings(object targetResource) => true;

        public virtual bool ImportSettings(object targetResource) => true;

        public virtual int PDAliasCommand(string cmd, string[] args, bool offline) => -1;

        int IPlugin.PDAliasCommand(string cmd, string[] args, bool offline)
        {
            if (cmd == "Default")
            {
                return RestoreDefault() ? 0 : -1;
            }
            return PDAliasCommand(cmd, args, offline);
        }

        public virtual bool IsStartupRequired() => true;
    }
}
