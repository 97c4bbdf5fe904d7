/*
 * Display settings for one item, copied field by field from a dataset item, including its
 * selection and feedback state.
 */
namespace EFMatCancellation
{
    public class EFMatCancellationDataSetItemConfig
    {
        public int imageIndex;
        public bool isTarget;
        public State state;
        public EFMatCancellationDatasetItem.PetType petType;
        public enum State
        {
            NotSelected,
            Selected,
            HappyFeedback,
            SadFeedback,
            MAX
        }
    }
}
