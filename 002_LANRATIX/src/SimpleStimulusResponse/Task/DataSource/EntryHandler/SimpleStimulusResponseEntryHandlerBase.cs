/*
 * Base for zip entry handlers: it declares the entry handling and completion steps and supplies a
 * helper that reads an entry stream fully into memory.
 */
using SimpleStimulusResponse.Task.DataSource.DataAccessor;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace SimpleStimulusResponse.Task.DataSource.EntryHandler
{
    public abstract class SimpleStimulusResponseEntryHandlerBase : ISimpleStimulusResponseEntryHandler, ISimpleStimulusResponseDataAccessor
    {
        public abstract void Completed();

        public abstract void HandleEntries(IEnumerable<ZipArchiveEntry> entries);

        /// <summary>
        /// Copies the stream from its current position to the end into a MemoryStream and returns
        /// those bytes as one array.
        /// </summary>
        protected byte[] ReadFully(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
