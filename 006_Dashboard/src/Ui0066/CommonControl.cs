/*
 * Prepares this dashboard item: Load stores the shared dashboard context, resolves the item name
 * and control folder, and then asks the gateway about every function in
 * ComfortalkGatewayWrapper.Capability. Those queries run in parallel and write their answers back
 * into that shared dictionary. Load succeeds only if at least one capability comes back true. The
 * accessors return what the constructor and Load stored, so Load has to run first.
 */
using Dashboard;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dashboard.UiItem.Ui0066.Model;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Exceptions;

namespace Ui0066
{
    public class CommonControl : ICommonControl
    {
        private InfoXmlSerializerUiItemModel _Items;
        private string _ItemName = string.Empty;
        private string _DllControlPath = string.Empty;
        private ItemButtonDataCotext _ItemButtonBinding;
        private DashboardDateContext _DashboardDataContext;

        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;

        }

        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;

            _ItemName = Dashboard.Properties.Resources.UI0066_ItemName;
            // ToString is not overridden in this class, so it returns the full type name
            // "Ui0066.CommonControl"; its first segment "Ui0066" becomes the subfolder under
            // ControlFolderPath.
            _DllControlPath = Path.Combine(_DashboardDataContext.ControlFolderPath, ToString().Split('.').FirstOrDefault());

            ComfortalkGateway comfortalkGateway = ComfortalkGatewayWrapper.GetInstance();
            HashSet<Task> otasks = new HashSet<Task>();
            // The keys are copied to an array so the loop walks a fixed snapshot while the tasks
            // overwrite values in the same dictionary.
            foreach (Function capabilityFunction in ComfortalkGatewayWrapper.Capability.Keys.ToArray())
            {
                otasks.Add(Task.Run(async () => ComfortalkGatewayWrapper.Capability[capabilityFunction] =
                    await ReturnFalseIfThrow(comfortalkGateway.GetCapabilityAsync(capabilityFunction))));
            }

            // This blocks until every query ends; any exception other than
            // ComfortalkGatewaySdkException is not absorbed and surfaces here as an
            // AggregateException.
            Task.WaitAll(otasks.ToArray());

            // An empty dictionary, or one holding only false values, makes Load fail.
            if (!ComfortalkGatewayWrapper.Capability.Values.Any(v => v == true))
            {
                return false;
            }

            return true;
        }

        public object Items()
        {
            return _Items;
        }

        public string ItemName()
        {
            return _ItemName;
        }

        public string DllControlPath()
        {
            return _DllControlPath;
        }

        public DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            return _ItemButtonBinding;
        }

        /// <summary>
        /// Only SDK exceptions become a false capability; all other exceptions propagate to the
        /// awaiting task.
        /// </summary>
        private async Task<bool> ReturnFalseIfThrow(Task<bool> action)
        {
            try
            {
                return await action;
            }
            catch (ComfortalkGatewaySdkException)
            {
                return false;
            }
        }
    }
}
