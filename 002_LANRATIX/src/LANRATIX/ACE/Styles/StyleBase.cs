/*
 * Base for style components: Awake runs the subclass's Execute when ExecuteAtAwake is true, so the
 * styling is applied as the object wakes.
 */
using UnityEngine;
using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.Styles
{
    public abstract class StyleBase : BaseComponent
    {
        [SerializeField]
        protected bool ExecuteAtAwake = true;

        public abstract void Execute();

        protected override void Awake()
        {
            base.Awake();

            if (ExecuteAtAwake)
                Execute();
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
