/*
 * Base for one step of a GameScene's sequence: subclasses start and finish themselves, and
 * nextStage names the step GameScene runs after this one. Awake looks up the context, the scene
 * and a ProgressIndicator anywhere under the root, inactive ones included. UpdateProgress depends
 * on that indicator being found.
 */
using System.Collections;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games {
    public abstract class GameStage : BaseComponent, ICoroutineProvider {
        private ProgressIndicator progressIndicator;
        protected GameScene gameScene;
        protected Context context;

        public GameStage nextStage;

        public abstract void StartStage();
        protected abstract void FinishStage();

        protected override void Awake() {
            context = Context.Get();
            base.Awake();
            progressIndicator = transform.root.GetComponentInChildren<ProgressIndicator>(true);
            gameScene = GetComponentInParent<GameScene>();
        }

        protected void UpdateProgress(float progress) {
            progressIndicator.Progress = progress;
        }

        Coroutine ICoroutineProvider.StartCoroutine(IEnumerator handle) {
            return StartCoroutine(handle);
        }
    }
}
