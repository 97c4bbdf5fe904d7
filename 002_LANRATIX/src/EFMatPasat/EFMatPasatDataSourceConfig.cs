/*
 * Defaults for the summing task's data source; EFMatPasatDataSource copies each field into every
 * dataset config it builds.
 */
namespace EFMatPasat {
    public class EFMatPasatDataSourceConfig : TaskPattern.ITaskDataSourceConfig {
        public bool taskOnly;

        public int minSumFirstSet = 6;
        public int maxSumFirstSet = 10;
        public int minSumSecondSet = 11;
        public int maxSumSecondSet = 14;
        public int numTrialsPerPracticeBlock = 6;
        public int numTrialsPerBlock = 21;
    }
}
