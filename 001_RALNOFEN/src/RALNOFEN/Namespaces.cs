// Own namespaces that the code only imports and nothing declares (an empty declaration is enough for `using`).
namespace RALNOFEN.GlobalStateMachine { }
namespace RALNOFEN.Sequencing { }
namespace RALNOFEN.Logging { }
namespace RALNOFEN.LogWriting { }
namespace RALNOFEN.DataManagement { }
namespace RALNOFEN.DataTracking { }
namespace RALNOFEN.Storage { }
namespace RALNOFEN.Parameters.Validation { }
namespace RALNOFEN.Parameters.RenderingAttributes { }
namespace RALNOFEN.Scripting.Members { }
namespace RALNOFEN.Scripting.Information { }
namespace RALNOFEN.Scripting.Info { }
namespace RALNOFEN.Scripting.Util { }
namespace RALNOFEN.Scripting.Mining { }
namespace RALNOFEN.Scripting.Pseudorandomization { }
namespace RALNOFEN.Scripting.Pseudorandomization.Rules { }
namespace RALNOFEN.MonoBehaviours.DataVisualizers { }
