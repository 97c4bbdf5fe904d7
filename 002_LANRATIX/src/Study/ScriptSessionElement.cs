/*
 * Session step that holds script source exposing a void Run function and executes it. The string
 * constructor lexes and parses the source up front, so a bad script fails when the element is
 * built. The JSON constructor stores the text unchecked. Execution parses the source again, calls
 * Run with a fresh global runtime context, and finishes synchronously.
 */
using RALNOFEN.Scripting;
using RALNOFEN.Study;
using RALNOFEN.Utility;
using Serialization;
using System.Threading.Tasks;
using UnityEngine;

namespace Study
{
	/// <summary>
	/// A stage representing a script.
	/// </summary>
	public class ScriptSessionElement : SessionElement
	{
		// --------------------------------------------------
		// CONSTRUCTORS
		// --------------------------------------------------

		public ScriptSessionElement(string script)
		{
			this.script = script;

			// Verify that this script will parse at construct-time instead of at run-time.
			ScriptParser.LexAndParseScript(script, new[] { new FunctionSignature("Run", typeof(void)) });
		}

		public ScriptSessionElement(LightJson.JsonObject element) : base(element)
		{
			script = (string)element["Script"];
		}

		// --------------------------------------------------
		// ABSTRACT CLASS IMPLEMENTATIONS
		// --------------------------------------------------

		protected override void _PopulateJSONObject(LightJson.JsonObject jsonObject)
		{
			jsonObject.Add("Script", script);
		}

		public override string ElementType
		{
			get { return SerializationManager.ToSerializationString(SessionElementType.Script); }
		}

		public override Task ExecuteElement(bool resuming)
		{
			// Parsing is repeated on every execution because only the source text is kept, so a
			// script loaded from JSON is first parsed here.
			Script parsedScript = ScriptParser.LexAndParseScript(script, new[] { new FunctionSignature("Run", typeof(void)) });
			parsedScript.ExecuteFunction("Run", new ScriptRuntimeContext(new GlobalRuntimeContext(), parsedScript));

			return Task.CompletedTask;
		}

		// --------------------------------------------------
		// PRIVATE MEMBERS
		// --------------------------------------------------

		private readonly string script;
	}
}
