/*
 * Contract for a dashboard item control. Load receives the shared DashboardDateContext by ref; the
 * other members report the control's items, name and contexts.
 */
using System.Runtime.CompilerServices;

namespace Dashboard
{
    public interface ICommonControl
    {
        bool Load(ref DashboardDateContext aDashboardDataContext);

        object Items();

        string ItemName();

        DashboardDateContext GetDashboardDataContext();

        ItemButtonDataCotext GetItemButtonDataContext();
    }
}
