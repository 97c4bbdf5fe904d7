using System.Collections;

namespace LANRATIX.ACE.Core
{
    /// <summary>
    /// A component that prepares something before the app routes the user (see RootScene):
    /// it sets <see cref="loaded"/> once its work is done.
    /// </summary>
    public class PreloadComponent : BaseComponent
    {
        protected bool loaded;

        public IEnumerator WaitUntilDone()
        {
            while (!loaded)
            {
                yield return null;
            }
        }
    }
}
