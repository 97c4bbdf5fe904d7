/*
 * UI button that shows n-back stimuli and reports clicks. A stimulus is shown by passing this
 * object to the stimulus's PresentWith, which works through the colour, sprite, material and audio
 * properties here. Those properties pass straight through to the Image on this object and to the
 * serialized AudioSource. A separate frame Image is tinted to mark answers correct or incorrect
 * and is reset to black before each new stimulus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RALNOFEN.Audio;

public class LameBackButton : MonoBehaviour, IPointerClickHandler, nBackStimulusPresenter
{
    #region Members

    [SerializeField]
    Image lameBackButtonFrame;

    [SerializeField]
    public AudioSource lameBackButtonAudioSource;

    [SerializeField]
    public RALNOFENClipPlayer lameBackClipPlayer;

    public delegate void OnClickedHandler();
    public event OnClickedHandler onClick;

    /// <summary>
    /// Cached in Awake, so the colour, sprite and material properties work only after Awake has
    /// run.
    /// </summary>
    private Image image;
    private AudioClip audioClipButton;
    #endregion

    #region Properties

    /// <summary>
    /// Stimulus that SetButtonNeutral presents. It must be assigned before that call. Only the
    /// setter is public.
    /// </summary>
    public nBackStimulus neutralStimulus { protected get; set; }
    public AudioSource audioSource
    {
        get
        {
            return lameBackButtonAudioSource;
        }
    }

    public RALNOFENClipPlayer clipPlayer
    {
        get
        {
            return lameBackClipPlayer;
        }
    }


    public Color color
    {
        get { return image.color; }
        set { image.color = value; }
    }

    public Sprite sprite
    {
        get { return image.sprite; }
        set { image.sprite = value; }
    }

    public Material material
    {
        get { return image.material; }
        set { image.material = value; }
    }

    public AudioClip audioClip
    {
        get { return lameBackButtonAudioSource.clip; }
        set {lameBackButtonAudioSource.clip = value; }
    }
 
    #endregion

    #region Methods
    // Use this for initialization
    void Awake()
    {
        image = GetComponent<Image>();
    }

    public void Present(nBackStimulus stimulus)
    {
        ClearShading();
        // Shading is cleared first so that feedback from the previous answer does not stay on the
        // new stimulus.
        stimulus.PresentWith(this);
    }

    public void SetButtonNeutral()
    {
        neutralStimulus.PresentWith(this);
    }

    public Color GetButtonColor()
    {
        return GetComponent<Image>().color;
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        onClick();
    }

    public void HideButton()
    {
        // Blacks out the button face and clears the frame tint. Objects stay active; ShowButton
        // toggles only the frame's object.
        GetComponent<Image>().color = Color.black;
        ClearShading();
    }

    public void ShadeCorrect()
    {
        // Half-transparent green over the frame; ShadeIncorrect uses the same alpha in red.
        lameBackButtonFrame.color = new Color(0, 1, 0, 0.5f);
    }

    public void ShadeIncorrect()
    {
        lameBackButtonFrame.color = new Color(1, 0, 0, 0.5f);
    }

    public void ClearShading()
    {
        lameBackButtonFrame.color = Color.black;
    }

    public void ShowButton(bool show)
    {
        lameBackButtonFrame.gameObject.SetActive(show);
    }
    #endregion
}
