/*
 * Tells whether this process runs elevated, as a member of the Administrators role.
 */
using System.Security.Principal;

namespace Dashboard
{
    public static class CheckAdmin
    {
        public static bool IsRunAsAdmin()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
