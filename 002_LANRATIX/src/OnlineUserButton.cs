/*
 * Shows one user as a row in a list. Initialize fills in the user name and the session number read
 * from the user's data, makes the select button call the given callback with this row, hides both
 * edit buttons and sets the normal color. After that, the owner changes the row through
 * SetHighlighted, changeSessionValue and DeleteButtonVisibility.
 */
using System;
using RALNOFEN.Study;
using RALNOFEN.Users;
using UnityEngine;
using UnityEngine.UI;

// One user's entry in the user-ID menu: the user's name and session, a button that selects the entry,
// and the delete and edit buttons that the menu wires up.
public class OnlineUserButton : MonoBehaviour
{
    [SerializeField] private Button selectButton = null;
    [SerializeField] private Text userNameText = null;
    [SerializeField] private Text sessionText = null;
    [SerializeField] private Image highlightImage = null;

    public Button deleteButton;
    public Button editSessionButton;
    public Button editSessionElementButton;

    private static readonly Color normalColor = new Color32(62, 62, 62, 255);
    private static readonly Color highlightedColor = new Color32(83, 177, 255, 255);

    public string UserName { get; private set; }

    public void Initialize(UserData userData, Action<OnlineUserButton> selected)
    {
        UserName = userData.UserName;
        userNameText.text = userData.UserName;
        changeSessionValue(userData.GetInt(ProtocolManager.SessionNumberKey));

        // The listener is added, not replaced, so calling Initialize twice on the same row makes
        // one click call the callback twice.
        selectButton.onClick.AddListener(() => selected(this));
        editSessionButton.gameObject.SetActive(false);
        editSessionElementButton.gameObject.SetActive(false);
        SetHighlighted(false);
    }

    public void SetHighlighted(bool highlighted)
    {
        highlightImage.color = highlighted ? highlightedColor : normalColor;
    }

    public void changeSessionValue(int sessionNumber)
    {
        sessionText.text = "Session " + sessionNumber;
    }

    public void DeleteButtonVisibility(bool visible)
    {
        deleteButton.gameObject.SetActive(visible);
    }
}
