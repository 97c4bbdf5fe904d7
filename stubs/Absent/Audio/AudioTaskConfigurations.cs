// Stands for the task configurations of the absent audio engines (four-interval, spatial-release grid, pipes, space
// race, REABX, dichotic sentences, digit sequence and yes/no) and for the adaptive algorithms they run. An assessment
// here holds only its task type: its configuration is made from it, with an algorithm that takes the outcomes it is
// given and never ends the task.
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;

namespace Stimuli
{
    public abstract class AudioTaskConfiguration : ITaskConfiguration
    {
        private TaskType taskType;
        private readonly OutcomeAlgorithm algorithm = new OutcomeAlgorithm();

        // The types whose engines have no visualization (dial, open interval, custom selection) get a plain one
        public static ITaskConfiguration Create(TaskType taskType)
        {
            AudioTaskConfiguration configuration;
            switch (taskType)
            {
                case TaskType._4I2C:
                case TaskType._3I2A:
                case TaskType._4I2A:
                    configuration = new IntervalTask();
                    break;
                case TaskType.CRMGrid:
                    configuration = new CRMGridTask();
                    break;
                case TaskType.CRMPipes:
                    configuration = new CRMPipesTask();
                    break;
                case TaskType.SpaceRacePipes:
                    configuration = new SpaceRacePipesTask();
                    break;
                case TaskType.REABX:
                    configuration = new REABXTask();
                    break;
                case TaskType.DSI:
                    configuration = new SentenceTask();
                    break;
                case TaskType.DigitSequence:
                    configuration = new DigitSequenceTask();
                    break;
                case TaskType.YesNo:
                    configuration = new YesNoTask();
                    break;
                default:
                    configuration = new OtherTask();
                    break;
            }
            configuration.taskType = taskType;
            return configuration;
        }

        public TaskType GetTaskType()
        {
            return taskType;
        }

        public IBinaryOutcomeAlgorithm GetAlgorithm()
        {
            return algorithm;
        }

        IAlgorithm ITaskConfiguration.GetAlgorithm()
        {
            return algorithm;
        }

        private sealed class IntervalTask : AudioTaskConfiguration, IIntervalTaskParameters { }
        private sealed class CRMGridTask : AudioTaskConfiguration, ICRMGridTask { }
        private sealed class CRMPipesTask : AudioTaskConfiguration, ICRMPipesTask { }
        private sealed class SpaceRacePipesTask : AudioTaskConfiguration, ISpaceRacePipesTask { }
        private sealed class REABXTask : AudioTaskConfiguration, IREABXTask { }
        private sealed class SentenceTask : AudioTaskConfiguration, ISentenceTaskParameters { }
        private sealed class DigitSequenceTask : AudioTaskConfiguration, IDigitSequenceTask { }
        private sealed class YesNoTask : AudioTaskConfiguration, IYesNoTask { }
        private sealed class OtherTask : AudioTaskConfiguration { }

        private sealed class OutcomeAlgorithm : CommonPropertyGroup, IBinaryOutcomeAlgorithm
        {
            public void Initialize(double guessRate)
            {
            }

            public void SubmitTrialResult(bool correct)
            {
            }

            public bool IsDone()
            {
                return false;
            }
        }
    }
}
