/*
 * True only when Unity reports the device type as handheld.
 */
using UnityEngine;

namespace LANRATIX.ACE.Core.PlatformSpecifics {
	public class PlatformInfo {
		public static bool IsHandHeld {
			get {
				if (SystemInfo.deviceType == DeviceType.Handheld) {
					return true;
				}
				return false;
			}
		}
	}
}
