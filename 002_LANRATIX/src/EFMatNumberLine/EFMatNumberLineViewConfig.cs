/*
 * Declares the number-line view config type, which has no fields.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineViewConfig : ITaskViewConfig {

	}
}
