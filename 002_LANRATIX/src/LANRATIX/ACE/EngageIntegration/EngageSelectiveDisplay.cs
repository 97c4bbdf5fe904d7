/*
 * Sets its GameObject active on Awake only when the serialized _display flag is false, hiding it
 * when true.
 */
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.EngageIntegration
{
    public class EngageSelectiveDisplay : BaseComponent
    {
        [SerializeField] private bool _display = false;

        protected override void Awake()
        {
            base.Awake();
            gameObject.SetActive(!_display);
        }
    }
}
