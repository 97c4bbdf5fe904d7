/*
 * Wraps this widget in a modal window built from the ModalContainer prefab in Resources. Start
 * instantiates the prefab and finds its Modal widget, Backdrop and close button. It then reparents
 * this widget into Modal and anchors it to fill it. Both buttons close the modal. Open and Close
 * toggle the modal instance, not this object, and OnDestroy unsubscribes the buttons and destroys
 * the instance. Editor context menus build and remove the same structure without saving it to the
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using RALNOFEN.UI.Dialogs;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
    [RequireComponent(typeof(UIWidget))]
    public class ModalController : BaseComponent
    {
        GameObject _modalPrefab;
        UIWidget _contentUiWidget;
        GameObject _modalInstance;
        UIWidget _modalWidget;
        BasicButton _backdrop;
        BasicButton _closeBtn;

        private const string ModalPrefabPath = "GenericGUI/ModalContainer";

        protected override void Awake()
        {
            base.Awake();
            _modalPrefab = Resources.Load<GameObject>(ModalPrefabPath);
            _contentUiWidget = GetComponent<UIWidget>();
        }

        protected override void Start()
        {
            base.Start();

            // The order matters: SetupContent parents the content into _modalWidget, which
            // CreateModalUi assigns.
            CreateModalUi();

            SetupContent();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _closeBtn.Released -= OnCloseTriggerActivated;
            _backdrop.Released -= OnCloseTriggerActivated;
            Destroy(_modalInstance);
        }


        private void SetupContent()
        {
            transform.parent = _modalWidget.transform;
            _contentUiWidget.ParentHasChanged();
            NGUITools.MarkParentAsChanged(_contentUiWidget.gameObject);
            // Absolute 0 on every side with relative 0 or 1 stretches each edge of the content
            // onto the matching edge of the Modal widget.
            _contentUiWidget.leftAnchor.absolute = 0;
            _contentUiWidget.leftAnchor.relative = 0;
            _contentUiWidget.rightAnchor.absolute = 0;
            _contentUiWidget.rightAnchor.relative = 1;
            _contentUiWidget.topAnchor.absolute = 0;
            _contentUiWidget.topAnchor.relative = 1;
            _contentUiWidget.bottomAnchor.absolute = 0;
            _contentUiWidget.bottomAnchor.relative = 0;
            _contentUiWidget.SetAnchor(_modalWidget.transform);
        }

        private void CreateModalUi()
        {
            GameObject root;

            // At play time the instance goes under the nearest UIRoot; in edit mode it goes under
            // this object's parent.
            if (Application.isPlaying)
            {
                root = _contentUiWidget.GetComponentInParent<UIRoot>().gameObject;
            }
            else
            {
                root = transform.parent.gameObject;
            }

            // The loaded prefab is deactivated before cloning, so the clone starts inactive and is
            // activated only after it is renamed.
            _modalPrefab.SetActive(false);
            _modalInstance = NGUITools.AddChild(root, _modalPrefab);
            // For an object named Settings and a prefab named ModalContainer, this gives
            // "Settings's ModalContainer".
            _modalInstance.name = string.Format("{0}'s {1}", gameObject.name, _modalPrefab.name);
            _modalInstance.SetActive(true);

            _modalWidget = _modalInstance.transform.Find("Modal").GetComponent<UIWidget>();
            _backdrop = _modalInstance.transform.Find("Backdrop").GetComponent<BasicButton>();
            // Paths are relative to the instance root. A missing child throws here, before any
            // handler is subscribed.
            _closeBtn = _modalInstance.transform.Find("Modal/CloseBtn").GetComponent<BasicButton>();
            _backdrop.Released += OnCloseTriggerActivated;
            _closeBtn.Released += OnCloseTriggerActivated;
        }

        private void OnCloseTriggerActivated(IBasicButton basicButton)
        {
            Close();
        }

        [UsedImplicitly]
        [ContextMenu("AbortBattery")]
        public void AbortBattery() 
        {
            // Asks for confirmation. Only Yes aborts the battery; No does nothing, and any other
            // response is logged as an error.
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.YesNo, "Confirm Quit", "Are you sure you want to quit?",
                response => {
                    switch (response)
                    {
                        case ModalDialog.Response.Yes:
                            BatteryManager.AbortBattery();
                            break;
                        case ModalDialog.Response.No:
                            // do nothing
                            break;
                        default:
                            Debug.LogError(string.Format("Unexpected ModalDialog.Response: {0}", response));
                            break;
                    }
                });
        }
		
        [UsedImplicitly]
        [ContextMenu ("Open")]
        public void Open()
        {
            // An object that was never active has not run Start, so the instance may not exist
            // yet. The coroutine activates the instance once it does.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                StartCoroutine(_ActivateModalInstanceWhenIsReady());
                return;
            }

            _modalInstance.SetActive(true);
        }

        private IEnumerator _ActivateModalInstanceWhenIsReady()
        {
            yield return new WaitWhile(() => _modalInstance == null);
            _modalInstance.SetActive(true);
        }

        public void Close()
        {
            _modalInstance.SetActive(false);
        }

        [ContextMenu("Show Modal Structure")]
        private void ShowModalStructure()
        {
            // Editor preview that repeats the Awake and Start setup. Every created object is
            // marked DontSave so the preview is not written into the scene.
            _modalPrefab = Resources.Load<GameObject>(ModalPrefabPath);
            _contentUiWidget = GetComponent<UIWidget>();
            CreateModalUi();
            MarkAsDontSaveRecursively(_modalInstance);
            SetupContent();
        }

        [ContextMenu("Hide Modal Structure")]
        private void HideModalStructure()
        {
            if (_modalInstance != null)
            {
                // The content is moved back out first so that destroying the instance does not
                // destroy it too.
                transform.parent = _modalInstance.transform.parent;
                _contentUiWidget.ParentHasChanged();
                NGUITools.MarkParentAsChanged(_contentUiWidget.gameObject);
                DestroyImmediate(_modalInstance);
            }
        }

        /// <summary>
        /// Applies DontSave to the object and then, depth first, to every descendant.
        /// </summary>
        private void MarkAsDontSaveRecursively(GameObject gObject)
        {
            gObject.hideFlags = HideFlags.DontSave;
            for (int i = 0; i < gObject.transform.childCount; i++)
            {
                MarkAsDontSaveRecursively(gObject.transform.GetChild(i).gameObject);
            }
        }
    }
}
