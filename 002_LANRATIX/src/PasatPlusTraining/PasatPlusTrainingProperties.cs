// Define a namespace

namespace PasatPlusTraining {

	/// <summary>
	/// Each enum lists its kinds, followed by a trailing MAX member.
	/// </summary>
	public class PasatPlusTrainingProperties {
		public enum CueType{
			Single,
			Divided,
			MAX
		}

		public enum ResponseType{
			NumPad,
			MultipleChoice,
			MAX
		}
	}
}
