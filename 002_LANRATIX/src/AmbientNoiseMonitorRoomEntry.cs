/*
 * A clickable list entry for a room. Each button press flips its own Selected flag and reports the
 * entry and its new state through OnSelected. The two text properties read and write the labels
 * directly.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AmbientNoiseMonitorRoomEntry : MonoBehaviour
{
    [Header("UI Elements")]
    [SerializeField] private Button button;
    [SerializeField] private TextMeshProUGUI choiceText;
    [SerializeField] private TextMeshProUGUI roomNameText;

    public Action<AmbientNoiseMonitorRoomEntry, bool> OnSelected { get; set; }

    public bool Selected { get; set; }
    public string ChoiceText { get => choiceText.text; set => choiceText.text = value; }
    public string RoomNameText { get => roomNameText.text; set => roomNameText.text = value; }

    private void Awake()
    {
        button.onClick.AddListener(OnButtonClicked);
    }

    private void OnButtonClicked()
    {
        // Selected is flipped before the callback runs, so listeners receive the state after the
        // click.
        Selected = !Selected;
        OnSelected?.Invoke(this, Selected);
    }

    public void SetEnabled(bool enabled)
    {
        button.interactable = enabled;
    }

}
