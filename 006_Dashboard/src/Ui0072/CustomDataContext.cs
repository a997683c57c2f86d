/*
 * Bundles the dashboard context and the item's view model into one object, set as UserControlUI's
 * DataContext so bindings reach both.
 */
namespace Ui0072
{
    class CustomDataContext
    {
        public Dashboard.DashboardDateContext dashboard { get; }
        public Ui0072ViewModel vm { get; }

        public CustomDataContext(Dashboard.DashboardDateContext context, Ui0072ViewModel viewmodel)
        {
            dashboard = context;
            vm = viewmodel;
        }
    }
}
