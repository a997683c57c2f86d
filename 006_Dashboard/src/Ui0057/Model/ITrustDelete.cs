/*
 * One query that reports, as a bool, whether it is installed.
 */
namespace Ui0057.Model
{
    internal interface ITrustDelete
    {
        bool IsInstalled();
    }
}
