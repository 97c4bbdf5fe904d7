/*
 * Base runner over a list of ML batteries. Configure stores the config and returns the runner for
 * chaining, while every navigation and query method returns a neutral default (false, 0 or null).
 * Subclasses override these methods to supply the real sequencing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EFMat {
	public class EFMatMLBatteryRunner : IEFMatMLBatteryRunner {
		/// <summary>
		/// Not assigned here, so Batteries returns null unless a subclass fills it.
		/// </summary>
		protected List<IEFMatMLBattery> _batteries;
		protected IEFMatMLBatteryRunnerConfig Config;

		public virtual List<IEFMatMLBattery> Batteries() {
			return _batteries;
		}

		public virtual IEFMatMLBatteryRunner Configure(IEFMatMLBatteryRunnerConfig config) {
			Config = config;
			return this;
		}

		public virtual bool IsDone() {
			return false;
        }

		public virtual int Count() {
			return 0;
        }

		public virtual void Reset() {
        }

		public virtual IEFMatMLBattery Previous() {
			return null;
		}

		public virtual IEFMatMLBattery Current() {
			return null;
		}

		public virtual IEFMatMLBattery Next() {
			return null;
        }

		public virtual void Update(IEFMatMLBatteryResult result) {
		}

		/// <summary>
		/// The base version never invokes loadDone.
		/// </summary>
		public virtual void LoadNext(Action<IEFMatMLBatteryRunner> loadDone) {
		}
	}
}
