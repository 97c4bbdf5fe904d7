/*
 * Declares an empty class in the UnityEditor.SceneManagement namespace.
 */
using UnityEngine;
using UnityEditor;

namespace UnityEditor.SceneManagement{
    public class ScenesEditorMenu
    {
    }
}
