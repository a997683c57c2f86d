/*
 * Pairs the shared dashboard context with this item's view model so one binding source exposes
 * both.
 */
using Dashboard;

namespace Ui0061
{
    class CustomDataContext
    {
        public DashboardDateContext dashboard { get; }
        public Ui0061ViewModel vm { get; }

        public CustomDataContext(DashboardDateContext context, Ui0061ViewModel viewmodel)
        {
            dashboard = context;
            vm = viewmodel;
        }

    }
}
