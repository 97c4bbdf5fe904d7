/*
 * CreateTrials has to run before Trials or Count are read, and it returns the dataset so it can
 * follow the constructor in one expression. It fills two auto-refilling bags of number pairs and
 * has CreateItems build one bag of items per problem type from them. OrderTrials then merges the
 * three bags into Trials. The random generator belongs to the instance and is made without a seed.
 */
using System.Collections.Generic;
using RALNOFEN.DataStructures.Generic;
using EFMatComparison;

namespace EFMatStroop
{
    // The trials of a numerical Stroop run, made as the NumericalStroop task makes its card sequences:
    // number pairs in [min, max] at least minDiff apart, each problem type spread over its stimulus size combinations,
    // then ordered so that about half of the trials switch problem type.
    public class EFMatStroopDataset : EFMatComparisonDataset
    {
        public List<EFMatComparisonDatasetItem> Trials { get; protected set; }

        private readonly System.Random rand = new System.Random();

        public EFMatStroopDataset CreateTrials(EFMatStroopDataSourceConfig config, int trialsPerCondition)
        {
            // Problems with the smaller number first, and the same problems reversed
            var problemsBag = new DepletableBag<(int, int)> { AutoRefill = true };
            for (int n1 = config.min; n1 <= config.max; ++n1)
            {
                // n2 starts at min + minDiff because no smaller n2 can pass the check; with min 1,
                // max 4 and minDiff 2 the pairs are (1,3), (1,4) and (2,4).
                for (int n2 = config.min + config.minDiff; n2 <= config.max; ++n2)
                {
                    if (n1 + config.minDiff <= n2) problemsBag.Add((n1, n2));
                }
            }
            var reverseProblemsBag = new DepletableBag<(int, int)> { AutoRefill = true };
            // Each pair goes in reversed, so this bag has the larger number first: (1,3) becomes
            // (3,1).
            foreach ((int n1, int n2) in problemsBag)
            {
                reverseProblemsBag.Add((n2, n1));
            }

            var small = EFMatComparisonDatasetItem.StimulusSize.Small;
            var large = EFMatComparisonDatasetItem.StimulusSize.Large;

            // Congruent: the larger number has the larger stimulus; incongruent: the smaller one has
            var bags = new DepletableBag<EFMatComparisonDatasetItem>[(int)EFMatComparisonDatasetItem.ProblemType.MAX];
            // Each size combination holds the left size, the right size and whether the left
            // number is the larger. A true flag draws from the reversed bag, so the larger number
            // sits on the left and takes the left size.
            bags[(int)EFMatComparisonDatasetItem.ProblemType.Congruent] = CreateItems(config, EFMatComparisonDatasetItem.ProblemType.Congruent, trialsPerCondition,
                new[] { (large, small, true), (small, large, false) }, problemsBag, reverseProblemsBag);
            bags[(int)EFMatComparisonDatasetItem.ProblemType.Incongruent] = CreateItems(config, EFMatComparisonDatasetItem.ProblemType.Incongruent, trialsPerCondition,
                new[] { (small, large, true), (large, small, false) }, problemsBag, reverseProblemsBag);

            // Neutral: the same size on both sides, for each stimulus size
            var neutralSizes = new List<(EFMatComparisonDatasetItem.StimulusSize, EFMatComparisonDatasetItem.StimulusSize, bool)>();
            // At least one size is used, and never more than StimulusSize defines; with 2 sizes
            // the neutral combinations run size 0 then 1 with the left larger, then size 0 then 1
            // with the right larger.
            int sizeCount = config.numberOfStimulusSizes < 1 ? 1 : config.numberOfStimulusSizes;
            foreach (bool leftLarger in new[] { true, false })
            {
                for (int s = 0; s < sizeCount && s < (int)EFMatComparisonDatasetItem.StimulusSize.MAX; s++)
                {
                    var size = (EFMatComparisonDatasetItem.StimulusSize)s;
                    neutralSizes.Add((size, size, leftLarger));
                }
            }
            bags[(int)EFMatComparisonDatasetItem.ProblemType.Neutral] = CreateItems(config, EFMatComparisonDatasetItem.ProblemType.Neutral, trialsPerCondition,
                neutralSizes.ToArray(), problemsBag, reverseProblemsBag);

            Trials = OrderTrials(bags);
            Count = Trials.Count;
            return this;
        }

        private DepletableBag<EFMatComparisonDatasetItem> CreateItems(EFMatStroopDataSourceConfig config,
            EFMatComparisonDatasetItem.ProblemType problemType, int count,
            (EFMatComparisonDatasetItem.StimulusSize left, EFMatComparisonDatasetItem.StimulusSize right, bool leftLarger)[] sizes,
            DepletableBag<(int, int)> problemsBag, DepletableBag<(int, int)> reverseProblemsBag)
        {
            var items = new DepletableBag<EFMatComparisonDatasetItem>();
            for (int i = 0; i < count; ++i)
            {
                // The combinations are used in turn: 5 items over 2 combinations use the first 3
                // times and the second 2 times. All three problem types draw from the same two
                // pair bags.
                var combination = sizes[i % sizes.Length];
                (int n1, int n2) = combination.leftLarger ? reverseProblemsBag.PopNext() : problemsBag.PopNext();
                items.Add(new EFMatComparisonDatasetItem
                {
                    numberPair = new EFMatComparisonNumberPair(n1, n2),
                    problemType = problemType,
                    stimType = config.stimType,
                    leftStimulusSize = combination.left,
                    rightStimulusSize = combination.right
                });
            }
            return items;
        }

        // First problem type at random; then, as an even bag of switch/repeat draws says, another type or the same one
        private List<EFMatComparisonDatasetItem> OrderTrials(DepletableBag<EFMatComparisonDatasetItem>[] bags)
        {
            int typeCount = (int)EFMatComparisonDatasetItem.ProblemType.MAX;
            int total = 0;
            foreach (var bag in bags) total += bag.Count;

            // Half switches and half repeats. The first trial pops nothing because of the i > 0
            // check, so total − 1 draws are made: with 9 trials all 8 entries are used, with 10
            // one is left over.
            var switchOrdering = new DepletableBag<bool>();
            for (int i = 0; i < total / 2; ++i)
            {
                switchOrdering.Add(true);
                switchOrdering.Add(false);
            }

            var trials = new List<EFMatComparisonDatasetItem>();
            // The first trial takes the else branch, so this random type is its first choice.
            int lastType = rand.Next(0, typeCount);
            for (int i = 0; i < total; ++i)
            {
                int[] order;
                if (i > 0 && switchOrdering.PopNext())
                {
                    // A switch tries one of the two other types first and the other second, with
                    // the same type last: with lastType 1, next 0 gives 2, 0, 1 and next 1 gives
                    // 0, 2, 1.
                    int next = rand.Next(0, typeCount - 1);
                    order = next == 0
                        ? new[] { (lastType + 1) % typeCount, (lastType + 2) % typeCount, lastType }
                        : new[] { (lastType + 2) % typeCount, (lastType + 1) % typeCount, lastType };
                }
                else
                {
                    // A repeat keeps the same type first and tries the others after it.
                    order = new[] { lastType, (lastType + 1) % typeCount, (lastType + 2) % typeCount };
                }

                foreach (int type in order)
                {
                    // When a type's bag is empty the next one in order is tried, so near the end a
                    // drawn switch or repeat may not take place.
                    if (!bags[type].TryPopNext(out EFMatComparisonDatasetItem item)) continue;
                    trials.Add(item);
                    lastType = type;
                    break;
                }
            }
            return trials;
        }
    }
}
