/*
 * Receives zip archive entries through HandleEntries, and has a separate Completed call.
 */
using System.Collections.Generic;
using System.IO.Compression;

namespace SimpleStimulusResponse.Task.DataSource.DataAccessor
{
    public interface ISimpleStimulusResponseEntryHandler
    {
        void HandleEntries(IEnumerable<ZipArchiveEntry> entries);

        void Completed();
    }
}
