/*
 * Lets callers start an IEnumerator as a Unity coroutine through an implementer.
 */
using System.Collections;
using UnityEngine;

namespace LANRATIX.ACE.Games
{
    public interface ICoroutineProvider
    {
        Coroutine StartCoroutine(IEnumerator handle);
    }
}
