/*
 * Keeps a running mean without storing the samples.
 */
namespace AlriDex.Utils {
    public class Average {
        public float value { get; private set; }
        public float count { get; private set; }

        public void AddSample (float sample) {
            count++;
            // Incremental mean: with value 2 after one sample, adding 4 gives 2 + (4 - 2) / 2 = 3.
            value = value + ((sample - value) / count);
        }

        public void clear () {
            value = 0f;
            count = 0f;
        }
    }
}
