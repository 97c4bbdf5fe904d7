/*
 * Keeps one static instance, a first-in-first-out queue of requests and the request now on screen.
 * Each static Show method wraps the caller's callbacks into one answer delegate and queues it.
 * ShowNext fills the shared panel from the next request. A button click first reads the text field
 * and the dropdown, then Close moves the queue on, and only after that does the answer run.
 * Initialize must run before any Show, or requests are dropped with a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace RALNOFEN.UI.Dialogs
{
    // The one modal dialog of the app: a title, a message, an optional text field or dropdown, and its mode's buttons.
    // A clicked button closes it and answers the callbacks; a dialog asked for while one is open waits its turn.
    public class ModalDialog : MonoBehaviour
    {
        /// <summary>
        /// Aliases share a value, so ShowNext's switch has exactly one case for each distinct
        /// value: OK, OkCancel, YesNo, ConfirmationOnly and Loading.
        /// </summary>
        public enum Mode
        {
            OK,
            OkOnly = OK,
            OkDialog = OK,
            Alert = OK,
            LandscapeOk = OK,
            OkCancel,
            OkayCancel = OkCancel,
            YesNo,
            YESNO = YesNo,
            OptionsMode = YesNo,
            ConfirmationOnly,
            Loading,
        }

        // Ok is the affirmative answer and Negative the refusal; Cancel answers the Cancel button of an OK/Cancel dialog,
        // and callers that wait on a dialog take it as "not answered yet" when they ask for Yes/No
        public enum Response
        {
            /// <summary>
            /// Yes, Confirm and Okay equal Ok, so a callback cannot tell from the response which
            /// button label was shown.
            /// </summary>
            Ok,
            Okay = Ok,
            Yes = Ok,
            YES = Ok,
            Confirm = Ok,
            Negative,
            No = Negative,
            NO = Negative,
            DontConfirm = Negative,
            Cancel,
        }

        /// <summary>
        /// Tells ShowNext which extra control to make visible for a request.
        /// </summary>
        private enum Content
        {
            None,
            Input,
            Dropdown,
        }

        private class Request
        {
            public Mode mode;
            public string title;
            public string message;
            public Content content;
            public InputField.ContentType contentType;
            public List<string> options;
            public int initialIndex;
            /// <summary>
            /// The single delegate each Show method builds; it receives the response, the input
            /// text and the dropdown index, and each wrapper passes on only the parts its callbacks
            /// take.
            /// </summary>
            public Action<Response, string, int> answer;
        }

        /// <summary>
        /// Set by Initialize; every static method reaches the dialog through it.
        /// </summary>
        private static ModalDialog instance;

        /// <summary>
        /// Requests wait here in arrival order while another one is on screen.
        /// </summary>
        private readonly Queue<Request> pending = new Queue<Request>();
        /// <summary>
        /// Null means nothing is showing; Show uses this to decide whether to display a request at
        /// once.
        /// </summary>
        private Request current;

        private GameObject panel;
        private Text titleText;
        private Text messageText;
        private InputField inputField;
        private Dropdown dropdown;
        private Button affirmativeButton;
        private Button negativeButton;

        /// <summary>
        /// Builds the panel and its children only on the first call; later calls reuse them but
        /// drop the shown and queued requests without answering them.
        /// </summary>
        public void Initialize()
        {
            // If several dialogs call Initialize, the last call decides which one the static
            // methods use.
            instance = this;

            if (panel == null)
            {
                panel = NewChild("ModalPanel", transform);
                titleText = NewChild("Title", panel.transform).AddComponent<Text>();
                messageText = NewChild("Message", panel.transform).AddComponent<Text>();
                inputField = NewChild("Input", panel.transform).AddComponent<InputField>();
                dropdown = NewChild("Dropdown", panel.transform).AddComponent<Dropdown>();
                affirmativeButton = NewButton("AffirmativeButton");
                negativeButton = NewButton("NegativeButton");
            }

            current = null;
            pending.Clear();
            // Stays hidden until a request arrives.
            panel.SetActive(false);
        }

        public static void ShowSimpleModal(Mode mode, string title, string message = "", Action<Response> callback = null,
                                           Func<Response, Task> asyncCallback = null)
        {
            Show(new Request
            {
                mode = mode,
                title = title,
                message = message,
                content = Content.None,
                answer = (response, text, index) =>
                {
                    callback?.Invoke(response);
                    // The plain callback runs first; the async one is started and not awaited, so
                    // the answer returns without waiting for it.
                    if (asyncCallback != null) RunAsync(() => asyncCallback(response));
                },
            });
        }

        public static void ShowInputModal(Mode mode, string title, string message, Action<Response, string> callback,
                                          Func<Response, string, Task> asyncCallback = null,
                                          InputField.ContentType contentType = InputField.ContentType.Standard)
        {
            Show(new Request
            {
                mode = mode,
                title = title,
                message = message,
                content = Content.Input,
                contentType = contentType,
                answer = (response, text, index) =>
                {
                    callback?.Invoke(response, text);
                    if (asyncCallback != null) RunAsync(() => asyncCallback(response, text));
                },
            });
        }

        // A choice among options (with OK and Cancel buttons); the answer carries the index of the chosen option
        public static void ShowDropdownModal(string title, string message, IEnumerable<string> options, Action<Response, int> callback,
                                             Func<Response, int, Task> asyncCallback = null,
                                             InputField.ContentType contentType = InputField.ContentType.Standard,
                                             int initialIndex = 0)
        {
            // The mode is always OkCancel here, so ShowNext gives the Cancel button the Negative
            // response.
            Show(new Request
            {
                mode = Mode.OkCancel,
                title = title,
                message = message,
                content = Content.Dropdown,
                contentType = contentType,
                options = options?.ToList() ?? new List<string>(),
                initialIndex = initialIndex,
                answer = (response, text, index) =>
                {
                    callback?.Invoke(response, index);
                    if (asyncCallback != null) RunAsync(() => asyncCallback(response, index));
                },
            });
        }

        // Closes the dialog on screen without an answer (as a Loading dialog is closed when the work is done)
        public static void CloseCurrentModal()
        {
            // Close moves straight on to the next queued request, if there is one.
            if (instance != null && instance.current != null)
            {
                instance.Close();
            }
        }

        private static void Show(Request request)
        {
            if (instance == null)
            {
                Debug.LogWarning($"ModalDialog is not initialized; not shown: {request.title}: {request.message}");
                return;
            }

            instance.pending.Enqueue(request);
            // Shown at once only when nothing is on screen; otherwise ShowNext picks it up when
            // the current one closes.
            if (instance.current == null)
            {
                instance.ShowNext();
            }
        }

        private void ShowNext()
        {
            if (pending.Count == 0)
            {
                // With the queue empty, the panel is hidden and no request counts as current.
                current = null;
                panel.SetActive(false);
                return;
            }

            current = pending.Dequeue();

            titleText.text = current.title ?? "";
            messageText.text = current.message ?? "";

            inputField.gameObject.SetActive(current.content == Content.Input);
            inputField.contentType = current.contentType;
            // Cleared for every request so text typed for an earlier dialog does not carry over.
            inputField.text = "";

            dropdown.gameObject.SetActive(current.content == Content.Dropdown);
            // Cleared every time so one request's options never mix with another's.
            dropdown.ClearOptions();
            if (current.content == Content.Dropdown)
            {
                dropdown.AddOptions(current.options);
                dropdown.value = current.initialIndex;
            }

            switch (current.mode)
            {
                case Mode.OK:
                    // One OK button; the null label hides the second button.
                    SetButtons("OK", Response.Ok, null, Response.Negative);
                    break;
                case Mode.OkCancel:
                    // The input and dropdown dialogs answer their Cancel button as a refusal
                    SetButtons("OK", Response.Ok, "Cancel", current.content == Content.None ? Response.Cancel : Response.Negative);
                    break;
                case Mode.YesNo:
                    SetButtons("Yes", Response.Yes, "No", Response.No);
                    break;
                case Mode.ConfirmationOnly:
                    SetButtons("Confirm", Response.Confirm, "Cancel", Response.DontConfirm);
                    break;
                case Mode.Loading:
                    // Both labels are null, so no button shows and the user cannot answer; the
                    // dialog closes through CloseCurrentModal or Initialize.
                    SetButtons(null, Response.Ok, null, Response.Negative);
                    break;
            }

            panel.SetActive(true);
        }

        private void SetButtons(string affirmativeLabel, Response affirmativeResponse, string negativeLabel, Response negativeResponse)
        {
            SetButton(affirmativeButton, affirmativeLabel, affirmativeResponse);
            SetButton(negativeButton, negativeLabel, negativeResponse);
        }

        private void SetButton(Button button, string label, Response response)
        {
            // The previous request's listener is removed so a click answers only the request now
            // showing.
            button.onClick.RemoveAllListeners();
            // A null label hides the button.
            button.gameObject.SetActive(label != null);
            if (label != null)
            {
                button.GetComponentInChildren<Text>(true).text = label;
                button.onClick.AddListener(() => Answer(response));
            }
        }

        private void Answer(Response response)
        {
            // Captured first, because Close sets current to null and may already show the next
            // request.
            Request answered = current;
            if (answered == null)
            {
                return;
            }

            // Read before Close, because ShowNext clears the field and the dropdown options for
            // the next request.
            string text = inputField.text;
            int index = dropdown.value;
            // Closing before the answer runs means a dialog opened from the callback goes behind
            // those already waiting, or shows at once if none are.
            Close();

            try
            {
                // An exception from a callback is logged, and the dialog has already moved on.
                answered.answer(response, text, index);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private void Close()
        {
            current = null;
            ShowNext();
        }

        /// <summary>
        /// async void, so callers never wait; the catch logs an exception instead of letting it
        /// leave the async void method.
        /// </summary>
        private static async void RunAsync(Func<Task> asyncCallback)
        {
            try
            {
                await asyncCallback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private Button NewButton(string name)
        {
            GameObject buttonObject = NewChild(name, panel.transform);
            // SetButton finds this Text with GetComponentInChildren to set the button's label.
            NewChild("Label", buttonObject.transform).AddComponent<Text>();
            return buttonObject.AddComponent<Button>();
        }

        private static GameObject NewChild(string name, Transform parent)
        {
            var child = new GameObject(name, typeof(RectTransform));
            // Passing false keeps the child's local position and size relative to the new parent
            // rather than its world placement.
            child.transform.SetParent(parent, false);
            return child;
        }
    }
}
