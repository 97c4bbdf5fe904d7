// The stages of tasks whose engines are not part of this program (MenuManager hands each to its absent engine).
// Each holds what the battery reads from it: its label.
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// The second argument of PropertyChoiceTitle is the key saved under "Type" in a battery file
    /// and matched when the battery loads, so changing it makes saved batteries that hold this
    /// stage fail with an unknown stage type error; the first argument is the title shown in the
    /// stage list.
    /// </summary>
    [PropertyChoiceTitle("Cognitive: Matrix Reasoning", "MatrixReasoning")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Matrix Reasoning")]
    public class MatrixReasoningStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// The kind name is fixed, while the summary and name below both return StageLabel, so a
        /// stage with no label shows a null or empty entry.
        /// </summary>
        public override string DisplayStageTypeText => "Matrix Reasoning";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// This class has the same shape as the one above; only its title, key and type text differ,
    /// and saved files must keep holding the key "CorsiBlocks".
    /// </summary>
    [PropertyChoiceTitle("Cognitive: Corsi Blocks", "CorsiBlocks")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Corsi Blocks")]
    public class CorsiBlocksStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Corsi Blocks";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// The title and key differ in case ("AVDAT" is shown, "Avdat" is saved), and the saved key is
    /// the one matched on load.
    /// </summary>
    [PropertyChoiceTitle("AVDAT", "Avdat")]
    [StringFieldDisplay("StageLabel", "Stage Label", "AVDAT")]
    public class AvdatStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "AVDAT";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// Each class here inherits StageLabel from GeneralBatteryStageInfo, and that is the property
    /// named by the first argument of StringFieldDisplay.
    /// </summary>
    [PropertyChoiceTitle("Reading Speed", "ReadingSpeed")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Reading Speed")]
    public class ReadingSpeedStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Reading Speed";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// Space Race and its tutorial are separate choices with distinct keys, so a battery file names
    /// one or the other.
    /// </summary>
    [PropertyChoiceTitle("Space Race", "SpaceRace")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Space Race")]
    public class SpaceRaceStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Space Race";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    [PropertyChoiceTitle("Space Race Tutorial", "SpaceRaceTutorial")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Space Race Tutorial")]
    public class SpaceRaceTutorialStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Space Race Tutorial";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// This stage needs no downloadable module: it keeps the base PopulateModuleTypes, which adds
    /// nothing.
    /// </summary>
    [PropertyChoiceTitle("Pipes", "Pipes")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Pipes")]
    public class PipesStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Pipes";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    [PropertyChoiceTitle("Cancellation Task", "CancellationTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Cancellation Task")]
    public class CancellationTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Cancellation Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// The key "LetterNumber" differs from the title "Letter Number Sequencing", and saved files
    /// hold the key.
    /// </summary>
    [PropertyChoiceTitle("Letter Number Sequencing", "LetterNumber")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Letter Number Sequencing")]
    public class LetterNumberStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Letter Number Sequencing";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        /// <summary>
        /// This is called while the battery gathers the modules its stages need. This stage asks
        /// for the LetterNumber module with one Add per call, and whether repeats collapse depends
        /// on the collection passed in.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.LetterNumber);
        }
    }

    /// <summary>
    /// The hyphen appears only in the title; the saved key is "NBack".
    /// </summary>
    [PropertyChoiceTitle("N-Back", "NBack")]
    [StringFieldDisplay("StageLabel", "Stage Label", "N-Back")]
    public class NBackStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "N-Back";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    [PropertyChoiceTitle("Rule Switch", "RuleSwitch")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Rule Switch")]
    public class RuleSwitchStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Rule Switch";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// The title carries a plus sign, while the key spells it out as PasatPlus.
    /// </summary>
    [PropertyChoiceTitle("PASAT+", "PasatPlus")]
    [StringFieldDisplay("StageLabel", "Stage Label", "PASAT+")]
    public class PasatPlusStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "PASAT+";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    [PropertyChoiceTitle("Ambient Noise Measurement", "AmbientNoise")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Ambient Noise Measurement")]
    public class AmbientNoiseStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Ambient Noise Measurement";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    /// <summary>
    /// The class name KBStageInfo is not what a battery file holds: a file saves the key
    /// "KnowledgeBuilders".
    /// </summary>
    [PropertyChoiceTitle("Knowledge Builders", "KnowledgeBuilders")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Knowledge Builders")]
    public class KBStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Knowledge Builders";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        /// <summary>
        /// Like the letter-number stage, this asks for exactly one module type, here
        /// KnowledgeBuilder.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.KnowledgeBuilder);
        }
    }
}
