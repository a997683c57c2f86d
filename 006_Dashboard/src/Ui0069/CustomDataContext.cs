/*
 * Pairs the shared dashboard context with the fan-mode view model so the panel's bindings reach
 * both through one DataContext.
 */
using Dashboard;

namespace Ui0069
{
    class CustomDataContext
    {
        public DashboardDateContext dashboard { get; private set; }
        public Ui0069ViewModel vm { get; private set; }

        public CustomDataContext(DashboardDateContext context, Ui0069ViewModel viewmodel)
        {
            this.dashboard = context;
            this.vm = viewmodel;
        }
    }
}
