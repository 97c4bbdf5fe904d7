/*
 * A preload component that restores the stored user and reconciles it with the server before
 * reporting Loaded. It waits for Context.PreLoadUser, then drops the user when none exists or when
 * its key does not equal EscapeUsername(). Otherwise it compares UpdatedAt before and after
 * LoadFromServer: a newer server copy is saved locally, and in every other case the local copy is
 * pushed to the server. Every path sets loaded and then destroys this object.
 */
using System.Collections;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE
{
    public class PreLoadUser : PreloadComponent
    {
        public bool Loaded
        {
            get { return loaded; }
        }

        protected override void Start()
        {
            base.Start();

            StartCoroutine(_PreLoadUser());
            // Keeps the object across scene loads so the coroutine can finish after the next scene
            // opens.
            DontDestroyOnLoad();
        }

        private IEnumerator _PreLoadUser()
        {
            loaded = false;
            var context = Context.Get();

            yield return StartCoroutine(context.PreLoadUser());

            if (context.CurrentUser == null)
            {
                loaded = true;
                // loaded is set before Destroy so anything waiting on this component sees it as
                // done.
                Destroy(this.gameObject);
                yield break;
            }

            // The stored key must match the user's escaped name
            if (context.CurrentUser.Key == null || !context.CurrentUser.Key.Equals(context.CurrentUser.EscapeUsername()))
            {
                context.CurrentUser = null;
                loaded = true;
                Destroy(this.gameObject);
                yield break;
            }

            int currentUserVersion = context.CurrentUser.UpdatedAt;
            yield return StartCoroutine(context.CurrentUser.LoadFromServer(context.FbBasePath));

            if (currentUserVersion < context.CurrentUser.UpdatedAt)
            {
                // The server copy is newer, keep it locally
                yield return StartCoroutine(context.CurrentUser.Save(setUpdatedAt: false));
            }
            else
            {
                yield return StartCoroutine(context.CurrentUser.SaveToServer(context.FbBasePath));
                AnalyticsManager.Get().SetUserData(context.CurrentUser);
            }

            loaded = true;
            Destroy(this.gameObject);
        }
    }
}
