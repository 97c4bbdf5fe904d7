using UnityEngine;
using UnityEngine.UI;

// A text whose words can be set for a while and put back to what the scene gave it
public class LocalizedText : MonoBehaviour
{
    private Text text;
    private string originalText;

    private Text Target
    {
        get
        {
            if (text == null)
            {
                text = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
                originalText = text.text;
            }
            return text;
        }
    }

    public void SetText(string value)
    {
        Target.text = value;
    }

    public void ResetText()
    {
        Target.text = originalText;
    }
}
