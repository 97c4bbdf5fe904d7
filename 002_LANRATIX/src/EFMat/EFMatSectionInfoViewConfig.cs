/*
 * Holds the callback that the section info view runs with itself when its button is tapped.
 */
using System;
using TaskPattern;

namespace EFMat{
	public class EFMatSectionInfoViewConfig : ITaskViewConfig{
		public Action<EFMatSectionInfoView> continueAction;
	}
}
