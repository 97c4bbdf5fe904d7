/*
 * Shows the intro screen and waits for its start button. The intro activates its view and passes
 * the completion callback straight to it. Tapping start invokes that callback first and then
 * dismisses the view. Dismissing removes the listener and the canvas's graphic raycaster, shows
 * the task container and deactivates the view.
 */
using UnityEngine;
using PasatPlusTraining;
using System;

namespace PasatPlusTraining {
public class PasatPlusTrainingIntro
{
    private PasatPlusTrainingIntroView _view;
    private Action _introDone;

    public PasatPlusTrainingIntro(PasatPlusTrainingIntroView view = null)
    {
        SetView(view);
    }

    public void SetView(PasatPlusTrainingIntroView view)
    {
        _view = view;
    }

    public void Present(Action introDone)
    {
        _introDone = introDone;
        _view.gameObject.SetActive(true);
        _view.Present(introDone);
    }
}

public class PasatPlusTrainingIntroElements : MonoBehaviour
{
    public GameObject taskContainer;
    public UnityEngine.UI.Button bntStart;
    public GameObject canvas;
}

public class PasatPlusTrainingIntroView : MonoBehaviour
{
    public PasatPlusTrainingIntroElements elements;
    private Action _presentDone;

    public void Present(Action presentDone)
    {
        _presentDone = presentDone;
        elements.taskContainer.SetActive(false);
        AddListeners();
    }

    public void Dismiss()
    {
        _presentDone = null;
        RemoveListeners();

        // Removing the raycaster stops this canvas from receiving pointer input; Destroy takes
        // effect at the end of the frame.
        var r = elements.canvas.GetComponent<UnityEngine.UI.GraphicRaycaster>();
        if (r != null)
            Destroy(elements.canvas.GetComponent(r.GetType()));

        elements.taskContainer.SetActive(true);
        gameObject.SetActive(false);
    }

    private void AddListeners()
    {
        // Clearing first keeps repeated Present calls from stacking handlers.
        RemoveListeners();
        elements.bntStart.onClick.AddListener(TappedStart);
    }

    private void RemoveListeners()
    {
        elements.bntStart.onClick.RemoveAllListeners();
    }

    private void TappedStart()
    {
        _presentDone?.Invoke();
        Dismiss();
    }
}

}
