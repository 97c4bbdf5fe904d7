using RALNOFEN.Reports;

namespace RALNOFEN.Users
{
    /// <summary>
    /// Static, so one report is current for the whole app at a time.
    /// </summary>
    public static class UserAdapter
    {
        // The report of the battery being run
        public static ReportElement currentReport;
    }
}
