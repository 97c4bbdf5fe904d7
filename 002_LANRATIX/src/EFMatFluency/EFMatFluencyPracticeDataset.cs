/*
 * A short practice dataset with two hard-coded trials, 4x3 and 1+5. Its TrialAtIndex returns null
 * outside that range, and the item configurator treats null as the end of the sequence.
 */
namespace EFMatFluency
{
    public class EFMatFluencyPracticeDataset : EFMatFluencyDataset
    {
        public override EFMatFluencyDataset CreateTrials()
        {
            // The answers are computed through Answer rather than written as literals, so they
            // come to 12 and 6.
            Trials = new System.Collections.Generic.List<EFMatFluencyDatasetItem>();

            Trials.Add(new EFMatFluencyDatasetItem()
            {
                operationSymbol = "x",
                num1 = 4,
                num2 = 3,
                answer = Answer( 4, 3, "x" )
            });
            Trials.Add(new EFMatFluencyDatasetItem()
            {
                operationSymbol = "+",
                num1 = 1,
                num2 = 5,
                answer = Answer( 1, 5, "+" )
            });

            Count = Trials.Count;
            return this;
        }

        public override EFMatFluencyDatasetItem TrialAtIndex(int index)
        {
            // Indexes outside 0..Count-1 (here 0..1) give null instead of an exception, which lets
            // a task step past the last practice trial.
            if (index < 0 || index >= Count )
            {
                return null;
            }
            return Trials[index];
        }
    }
}
