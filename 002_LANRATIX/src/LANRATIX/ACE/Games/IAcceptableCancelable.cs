/*
 * Exposes settable accept and cancel callback properties for a component.
 */
namespace LANRATIX.ACE.Games
{
    public interface IAcceptableCancelable
    {
        AcceptEvent OnAcceptEvent { get; set; }

        CancelEvent OnCancelEvent { get; set; }
    }
}
