using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;
using EFMatCongruency;

namespace EFMatCountermanding
{
	/// <summary>
	/// Task view configuration for the countermanding task.
	/// </summary>
	public class EFMatCountermandingTaskViewConfig : ITaskViewConfig
	{
	}

	/// <summary>
	/// Encapsulates the subviews needed to present the countermanding task.
	/// </summary>
	public class EFMatCountermandingTaskView : EFMatCongruencyTaskView
	{
	}

	/// <summary>
	/// Simple container for subview elements.
	/// </summary>
	public class EFMatCountermandingTaskViewElements : EFMatCongruencyTaskViewElements
	{
	}
}
