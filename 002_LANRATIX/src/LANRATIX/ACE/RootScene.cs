/*
 * Holds back the first routing decision until every listed preload component reports done. Awake
 * starts a coroutine that waits on each component's WaitUntilDone in array order, then asks the
 * required UserStateRouter to route.
 */
using System.Collections;
using I2.Loc;
using LANRATIX.ACE.Analytics;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Users;
using LANRATIX.ACE.DataProviders;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE
{
    [RequireComponent(typeof(UserStateRouter))]
    public class RootScene: BaseComponent
    {
        [SerializeField]
        private PreloadComponent[] listOfComponentsToWait;
        private UserStateRouter _stateRouter;
        
        protected override void Awake()
        {
            base.Awake();

            this._stateRouter = GetComponent<UserStateRouter>();
            this.StartCoroutine(this._Start());
        }

        private IEnumerator _Start()
        {
            // With an empty array there is no yield, so the router is called during Awake itself.
            foreach (var c in listOfComponentsToWait)
            {
                yield return StartCoroutine(c.WaitUntilDone());
            }
            
    		this._stateRouter.CheckUserAndReroute();
        }
    }
}
