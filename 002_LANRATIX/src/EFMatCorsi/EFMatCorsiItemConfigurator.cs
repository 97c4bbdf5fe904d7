/*
 * Turns each next Corsi trial from the configured dataset into a list of per-block item configs.
 * UpdateConfiguration reads the previous trial's correctness from the params, asks the dataset for
 * the next trial, and rebuilds StimConfigs from that trial. StimConfigs becomes null once the
 * dataset returns no trial.
 */
using System.Collections.Generic;
using RALNOFEN.Utility;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiItemConfig
    {
        public int imageIndex;
        public float duration = 1f;
        public int presentOrder = -1;
        public bool isAnonymousBlock = false;
    }

    public class EFMatCorsiItemConfigurator: ITaskItemConfigurator
    {
        public EFMatCorsiItemConfiguratorConfig Config;

        public List<EFMatCorsiItemConfig> StimConfigs { get; protected set; }

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            Config = config as EFMatCorsiItemConfiguratorConfig;

            CreateConfigs();
            return this;
        }

        protected virtual void CreateConfigs()
        {
        }
        
        public virtual void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            // Defaults to true when the params are not GeneralTaskItemConfiguratorParams or carry
            // no trial result.
            var correct = true;
            var corsiParams = configuratorParams as GeneralTaskItemConfiguratorParams;
            if (corsiParams?.trialResult != null)
            {
                correct = (corsiParams.trialResult as GeneralTaskTrialResult).isCorrect;
            }

            var nextTrial = NextTrial(correct);

            SetStim(nextTrial);
            SetResponses();
        }

        protected List<EFMatCorsiDatasetItem> NextTrial(bool previousTrialCorrect)
        {
            return Config.dataset.NextTrial(previousTrialCorrect);
        }

        protected void SetStim(List<EFMatCorsiDatasetItem> nextTrial)
        {
            if (nextTrial == null)
            {
                // A null here mirrors the dataset returning null after its algorithm stops.
                StimConfigs = null;
                return;
            }
            
            StimConfigs = new List<EFMatCorsiItemConfig>();
            for (int i = 0; i < nextTrial.Count; ++i) {
                StimConfigs.Add(StimConfig(nextTrial[i]));
            }
        }

        private EFMatCorsiItemConfig StimConfig(EFMatCorsiDatasetItem item)
        {
            var config = new EFMatCorsiItemConfig
            {
                presentOrder = item.presentOrder,
                isAnonymousBlock = (item.stimType == EFMatCorsiDatasetItem.StimType.AnonymousBlock),
            };

            // Anonymous blocks (-1) keep the default imageIndex of 0, while stim types 0 and up
            // map straight to imageIndex, so for example BigDog gives 3.
            int index = (int)item.stimType;
            if (index >= 0)
            {
                config.imageIndex = index;
            }

            return config;
        }

        protected void SetResponses()
        {
        }
    }
}
