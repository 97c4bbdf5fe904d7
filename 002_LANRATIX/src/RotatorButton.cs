using System;
using UnityEngine;
using UnityEngine.UI;

// A button that turns a dial: each press calls the rotate callback once
[RequireComponent(typeof(Button))]
public class RotatorButton : MonoBehaviour
{
    private Action rotateCallback;

    public void Initialize(Action rotateCallback)
    {
        this.rotateCallback = rotateCallback;
        Button button = GetComponent<Button>();
        button.onClick.RemoveListener(Rotate);
        button.onClick.AddListener(Rotate);
    }

    private void Rotate()
    {
        rotateCallback?.Invoke();
    }
}
