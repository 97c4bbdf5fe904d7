/*
 * Specialises the fluency task view with a config that adds a camera position and rotation. It
 * also has a helper that, when the root-level object named Camera exists, moves it to those
 * values.
 */
using System;

using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyTaskOnlyView : EFMatFluencyTaskView
    {
        private EFMatFluencyTaskViewElements  _elements => Elements as EFMatFluencyTaskViewElements;
        /// <summary>
        /// The as cast yields null when Config is not an EFMatFluencyTaskOnlyViewConfig.
        /// </summary>
        private EFMatFluencyTaskOnlyViewConfig _config => Config as EFMatFluencyTaskOnlyViewConfig;
        protected override bool DoPresent()
        {
            return base.DoPresent();
        }
        
        private void AdjustCameraTransform()
        {
            GameObject camgo = GameObject.Find("/Camera");
            if (camgo == null)
                return;
            
            Debug.Log(String.Format("camgo: {0}\n", camgo));

            camgo.transform.position    = _config.cameraPostion;
            camgo.transform.eulerAngles = _config.cameraRotation;
        }
    }

    public class EFMatFluencyTaskOnlyViewConfig: EFMatFluencyTaskViewConfig
    {
        public Vector3 cameraPostion;
        public Vector3 cameraRotation = Vector3.zero;
    }
}
