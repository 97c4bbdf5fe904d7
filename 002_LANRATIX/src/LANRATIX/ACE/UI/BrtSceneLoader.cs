/*
 * Scene loader that switches its target to SecondScene when GlobalConfig says Brt should not play,
 * then loads through the base Execute.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Utilities;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
    public class BrtSceneLoader : SceneLoader
    {
        /// <summary>
        /// SecondSceneName
        /// </summary>
       
        public string SecondScene = "";

        public override void Execute()
        {
            if (!GlobalConfig.Get().PlayBrt)
            {
                // sceneToLoad stays changed on this instance, so later Execute calls also use
                // SecondScene.
                sceneToLoad = SecondScene;
            }

            base.Execute();
        }
    }

}
