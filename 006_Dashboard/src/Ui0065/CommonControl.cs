/*
 * Loads this item by probing two gateways for capabilities. Every key in each static Capability
 * dictionary is queried in parallel, and each answer is written back into its dictionary, where
 * the panel later reads it to decide what to show. Load succeeds only if at least one capability
 * came back true.
 */
using Dashboard;
using System;
using System.Linq;
using System.Threading.Tasks;
using Dashboard.UiItem.Ui0065.Model;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Exceptions;
using Lorvolin.Cst.CstGatewaySdk_Interface.Exceptions;

namespace Ui0065
{
    public class CommonControl : ICommonControl
    {
        private InfoXmlSerializerUiItemModel _Items;
        private string _ItemName = string.Empty;
        private ItemButtonDataCotext _ItemButtonBinding;
        private DashboardDateContext _DashboardDataContext;

        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }

        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.UI0065_ItemName;

            var comfortalk = ComfortalkGatewayWrapper.GetInstance();
            var cst = CSTGateway.GetInstance();
            // The keys are copied with ToArray before the tasks start, because each task writes
            // back into the same dictionary.
            var tasks = ComfortalkGatewayWrapper.Capability.Keys.ToArray().Select(f => Task.Run(async () =>
                    ComfortalkGatewayWrapper.Capability[f] = await ReturnFalseIfThrow(() => comfortalk.GetCapabilityAsync(f))))
                .Concat(CSTGateway.Capability.Keys.ToArray().Select(f => Task.Run(async () =>
                    CSTGateway.Capability[f] = await ReturnFalseIfThrow(() => cst.GetCapabilityAsync(f)))))
                .ToArray();
            // Blocks the caller until every probe has finished. A gateway SDK exception becomes
            // false rather than failing the wait.
            Task.WaitAll(tasks);

            // Example: if every answer is false or null, Load returns false and the plugin stays
            // uninitialized.
            return ComfortalkGatewayWrapper.Capability.Values.Concat(CSTGateway.Capability.Values).Any(v => v == true);
        }

        public object Items()
        {
            return _Items;
        }

        public string ItemName()
        {
            return _ItemName;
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
        /// Only the two gateway SDK exception types are turned into false. Any other exception
        /// propagates and surfaces from WaitAll as an AggregateException.
        /// </summary>
        private static async Task<bool> ReturnFalseIfThrow(Func<Task<bool>> action)
        {
            try
            {
                return await action();
            }
            catch (ComfortalkGatewaySdkException)
            {
                return false;
            }
            catch (CstGatewaySdkException)
            {
                return false;
            }
        }
    }
}
