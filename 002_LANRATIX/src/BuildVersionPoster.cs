/*
 * On Start, writes the build version into the TMP_Text on the same object. When postOnDevBuildOnly
 * is set, the text is left untouched.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TMP_Text))]
public class BuildVersionPoster : MonoBehaviour
{
    [SerializeField] private bool postOnDevBuildOnly = false;
    private TMP_Text text;

    void Awake()
    {
        text = GetComponent<TMP_Text>();
    }

    void Start() {
        if (!postOnDevBuildOnly) {
            text.text = BuildVersionInfo.GetBuildVersion();
        }
    }
}
