/*
 * An ML battery that holds a settable config and a result.
 */
using UnityEngine;

namespace EFMat {
	public class EFMatMLBattery: IEFMatMLBattery
	{
		public IEFMatMLBatteryConfig Config { get; set; }
		public IEFMatMLBatteryResult Result { get; set; }
	}

	public class IEFMatMLBatteryConfig {
	}
}
