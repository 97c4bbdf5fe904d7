/*
 * Responder config that adds number-line timing; its responseTime sets the response timeout in
 * seconds.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatNumberLine {
	public class EFMatNumberLineResponderConfig : GeneralTaskResponderConfig {
		public EFMatNumberlineTimingConfig timingConfig;
	}
}
