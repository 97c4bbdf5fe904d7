/*
 * Callbacks for a tapped item, given by its index, and for resetting the items.
 */
namespace EFMatCorsi
{
    public interface IEFMatCorsiResponseViewDelegate
    {
        void TappedItem(int index);
        void ResetItems();
    }
}
