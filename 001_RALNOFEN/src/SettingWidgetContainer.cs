/*
 * Gives read-only access to the label text, value text and button of one setting widget, all set
 * in the Unity inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingWidgetContainer : MonoBehaviour
{
    [SerializeField]
    private Text labelText;
    public Text LabelText
    {
        get { return labelText; }
    }
    [SerializeField]
    private Text valueText;
    public Text ValueText
    {
        get { return valueText; }
    }

    [SerializeField]
    private Button settingButton;
    public Button SettingButton
    {
        get { return settingButton; }
    }
}
