/*
 * Hub task config type with no settings of its own.
 */
using UnityEngine;

namespace EFMat {
	public class EFMatHubTaskConfig : TaskPattern.ITaskConfig {
    }
}
