using System;
using UnityEngine;
using EFMGeneralTask.Presenter;
using EFMGeneralTask.Response;


namespace EFMGeneralTask.Trial
{
    // general trial  presents a stim then runs respsonse
    // in tasks with stimulus presentation, it is up to user to create the presenter and present the stim by importing a task
    // package that contains the presenters. These are only constructs for creating a generic framework

    public class GeneralTrial : IGeneralTrial
    {
        /// <summary>
        /// Stimulus and Response must both be set before Run.
        /// </summary>
        public IGeneralStimulus Stimulus { get; set; }
        public IGeneralResponse Response { get; set; }
        protected Action<IGeneralTrialOutput> _trialDone;
        protected IGeneralTrialOutput _trialOutput;

        
        /// <summary>
        /// The config is ignored here. Stimulus and response are configured elsewhere.
        /// </summary>
        public virtual IGeneralTrial Configure(ITrialConfig config)
        {
            // conig for all the components constructed here 
            // nothing constructed except the trial output
            // stimulus and response are response, configured by others
            return this;
        }


        // stim response trial.
        public void Run(Action<IGeneralTrialOutput> trialDone)
        {
            // Stored first because the stimulus may complete synchronously inside Present.
            _trialDone = trialDone;
            // for the common case where there are stim and response
            Stimulus.Present((sender) => PresentStimulusDone(sender));
        }


        // option to override this for different stims in the future and this trial must take IGeneralStimulus
        protected virtual void PresentStimulusDone(IGeneralStimulus stimulus)
        {
            // The response begins only after the stimulus reports done, so the responder's start
            // time is taken after presentation.
            BeginResponse();
        }

    

        private void BeginResponse()
        {
            this.Response.Begin((responseOutput) => HandleResponse(responseOutput));
        }

        private void HandleResponse(IResponseOutput responseOutput)
        {
            // The last output stays on the trial after the callback. The same trial object is
            // reused across trials, so it is overwritten each time.
            _trialOutput = ConstructTrialOutput(responseOutput);
            RunFinished(_trialOutput);
        }





        // consturct trial out put form responseOutput
        // override to make custom output with extra info
        protected virtual IGeneralTrialOutput ConstructTrialOutput(IResponseOutput responseOutput)
        {
            return new GeneralTrialOutput()
            {
                responseOutput = responseOutput,
            };
        }

        // rrun finished with trialoutput
        private void RunFinished(IGeneralTrialOutput trialOutput)
        {
            // Each response output produces one trial callback. A responder that reports twice
            // finishes the trial twice.
            _trialDone?.Invoke(trialOutput);
        }



        public IGeneralTrial SetStimulusAffordance(IGeneralAffordance stimulusAffordance)
        {
            // Does nothing when the stimulus or its presenter is missing.
            this.Stimulus?.Presenter?.SetAffordance(stimulusAffordance);
            return this;
        }

        public IGeneralTrial SetStimulus(IGeneralStimulus stimulus)
        {
            this.Stimulus = stimulus;
            return this;
        }

        public IGeneralTrial SetResponse(IGeneralResponse response)
        {
            this.Response = response;
            return this;
        }

    }


    public class GeneralTrialOutput : IGeneralTrialOutput
    {
        public IResponseOutput responseOutput;
 
    }

}
