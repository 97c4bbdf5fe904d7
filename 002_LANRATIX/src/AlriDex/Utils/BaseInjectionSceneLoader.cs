/*
 * A component marked to run in edit mode as well as play mode. Its Start only defers to
 * BaseComponent's Start and adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BaroqueUI;
using ACE.NativeTouch.Core;
using ACE.NativeTouch.Commanding;
using ACE.NativeTouch.Util;
using ACE.NativeTouch.Providers;
using ACE.NativeTouch;
using AlriDex.Systems;
using AlriDex.Adapters;
using LANRATIX.ACE.Core;

namespace AlriDex.Utils{

    [ExecuteInEditMode]
    public class BaseInjectionSceneLoader : BaseComponent
    {

        protected override void Start()
        {
            base.Start();
        }

    }
}
