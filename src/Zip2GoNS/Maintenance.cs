/*
 * Carries maintenance status values as plain public strings, with no parsing or checks.
 */
namespace Zip2GoNS 
{
    public class Maintenance
    {
        public string Enabled;
        public string DaysLeft;
        public string ExpirationDate;
        public string MaintenanceExpired;
    }
}
