using System.Threading.Tasks;
using LightJson;

namespace RALNOFEN.Study
{
    // One step of a session (a battery, a message, a script, the end...). A protocol file holds each element
    // once, as {"Id": n, "Type": "<SessionElementType>", ...the element's own values}; sessions refer to it by id.
    public abstract class SessionElement
    {
        private const string IdKey = "Id";

        public readonly int id;

        protected SessionElement()
        {
        }

        protected SessionElement(JsonObject element)
        {
            id = (int)element[IdKey];
        }

        public abstract string ElementType { get; }

        // Writes the element's own values (not Id and Type) into its JSON object
        protected abstract void _PopulateJSONObject(JsonObject jsonObject);

        public abstract Task ExecuteElement(bool resuming);

        // Releases what the element left running; called before the next element runs
        public virtual void CleanupElement()
        {
        }
    }
}
