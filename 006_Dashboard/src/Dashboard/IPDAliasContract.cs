/*
 * WCF service contract. Each OperationContract method can be called across processes on the
 * running dashboard. Exists returns a bool; every other operation returns an int status whose
 * meaning the service implementation decides.
 */
using System.ServiceModel;


namespace Dashboard
{
    [ServiceContract]
    public interface IPDAliasContract
    {
        //// --for manager use
        [OperationContract]
        bool Exists();

        [OperationContract]
        int Foreground();

        [OperationContract]
        int Close();

        [OperationContract]
        int ForegroundOrClose();

        [OperationContract]
        int DefaultAll();

        [OperationContract]
        int Default(string item);

        /// <summary>
        /// Command carries a command string, the target UI item and a free argument array.
        /// </summary>
        [OperationContract]
        int Command(string cmd, string uiitem, string[] arg);

        [OperationContract]
        int Navigate(string destMi, string destSi, string destUi);
    }
}
