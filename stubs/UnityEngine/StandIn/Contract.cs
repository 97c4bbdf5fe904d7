// Stand-in for the Unity engine: the hooks by which the stand-in's parts meet (not a Unity name).
// Screen hooks: a component that shows text, takes a click or takes typed text on the console screen
// implements one of these (UI.Text, TMP_Text, UILabel; UI.Button, UIButton; InputField, UIInput); a picture (UI.Image,
// UISprite) shows the name of the sprite it was given, if any.
namespace UnityStandIn
{
    public interface IScreenText
    {
        string ScreenText { get; }
    }

    public interface IScreenButton
    {
        bool ScreenClickable { get; }
        void ScreenClick();
    }

    public interface IScreenPicture
    {
        string ScreenPicture { get; }
    }

    public interface IScreenInput
    {
        string ScreenValue { get; set; }
    }
}
