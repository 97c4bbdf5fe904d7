/*
 * Holds the stimulus sets from a data-source config and finds one by key. Configure must run
 * before any lookup, and dataset creation and lookup by key are hooks that return nothing here.
 */
using System.Collections.Generic;
using RALNOFEN.Utility;
using UnityEngine;
using TaskPattern;

namespace EFMatComparison
{  
    public class EFMatComparisonDataset
    {
        /// <summary>
        /// Only subclasses can set Count; the task builders use it as the number of steps in the
        /// trial sequence.
        /// </summary>
        public int Count { get; protected set; }
    }

    public class EFMatComparisonDataSource : ITaskDataSource
    {
        protected EFMatComparisonDataSourceConfig Config { get; set; }

        public List<EFMatComparisonStimulusSet> StimulusSets { get; set; }

        // ITaskDataSource

        public virtual void Configure(ITaskDataSourceConfig config) {
            // config must be an EFMatComparisonDataSourceConfig: with any other type the cast
            // gives null and reading stimulusSets throws.
            Config = config as EFMatComparisonDataSourceConfig;
            StimulusSets = Config.stimulusSets;
            CreateDataSets();
            
        }

        protected virtual void CreateDataSets() { }

        public virtual EFMatComparisonDataset DatasetWithKey(string key) { return null;  }

        public virtual EFMatComparisonStimulusSet StimulusSetWithKey(string key) {

            if (StimulusSets == null) { return null; }

            // Linear scan that returns the first set whose key matches, so with duplicate keys the
            // earliest wins; no match gives null.
            EFMatComparisonStimulusSet set = null;
            for (var i = 0; i < StimulusSets.Count; i++) {
                if (StimulusSets[i].key == key) { 
                    set = StimulusSets[i];
                    break; 
                }
            }
            return set;
        }
    }
}
