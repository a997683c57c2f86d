/*
 * Storage contract for button assignments: load the master data and the default or current Assign,
 * save one, delete all, and check availability.
 */
namespace Dashboard.UiItem.Ui0061.DataStore
{
    using Data;

    public interface IDataStore
    {
        Master LoadMaster();
        Assign LoadAssignDefault();
        Assign LoadAssign();
        void SaveAssign(Assign assing);
        void DeleteAll();

        // System.InvalidOperationException が発生するので、ここで対処
        bool IsAvailable();
    }
}
