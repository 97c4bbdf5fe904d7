/*
 * Exposes press, release, hidden and disabled callbacks as settable delegates, plus visibility and
 * enabled setters.
 */
namespace LANRATIX.ACE.UI
{
    public interface IBasicButton
    {
        ClickCallback Pressed { get; set; }

        ClickCallback Released { get; set; }

        ButtonHidden OnHidden { get; set; }

        ButtonDisabled OnDisabled { get; set; }


        void SetVisible(bool visible);

        void SetEnabled(bool enable);

    }
}
