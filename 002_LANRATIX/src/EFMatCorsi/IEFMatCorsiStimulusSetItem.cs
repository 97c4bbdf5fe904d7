/*
 * Declares no members; implementing it adds no requirement to a type.
 */
namespace EFMatCorsi
{
    public interface IEFMatCorsiStimulusSetItem
    {
    }
}
