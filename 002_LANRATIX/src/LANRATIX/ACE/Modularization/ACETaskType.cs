namespace LANRATIX.ACE.Modularization
{
    /// <summary>
    /// Collection of ACE Task types
    /// </summary>
    public enum ACETaskType
    {
        /* IMPORTANT
         * Add each task type exactly in the other in which they are listed on the dropdown when configuring the task 
         */
        SunAndMoonTask,
        UFOTask,
        TriangleTraceTask,
        /// <summary>
        /// MAX equals the number of task types, 3 here; keep new entries before it.
        /// </summary>
        MAX
    }
}
