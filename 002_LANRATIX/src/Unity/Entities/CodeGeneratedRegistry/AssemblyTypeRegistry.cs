// ---------------------------------------------------------------------------------------
//    !!!!!!!!!!!!!!!!!!!!!!!!! WARNING GENERATED CODE !!!!!!!!!!!!!!!!!!!!!!!!!
// ---------------------------------------------------------------------------------------
//  This is a code generated file. Source was Tool: CodeGenerator.TypeRegistryProducer
//  Modifications in this file will likely be lost on the next code generation run.
//
//   Do not change the namespace of this type.
//   Do not change the name of this type.
//   Do not change the signature of this type.
//   Do not add any `using` statements.
//   Do not add any types to the global namespace.
// ---------------------------------------------------------------------------------------
#pragma warning disable 0219


using UnityEngine.Scripting;
using Unity.Entities;
namespace Unity.Entities.CodeGeneratedRegistry
{
    /// <summary>
    /// Unity's Preserve keeps this type from being stripped from builds.
    /// </summary>
    [Preserve]
    public class AssemblyTypeRegistry
    {
        /// <summary>
        /// Left at its default value.
        /// </summary>
        public static readonly TypeRegistry TypeRegistry = default;

        /// <summary>
        /// Every call throws, whatever type is passed.
        /// </summary>
        public static System.Attribute[] GetSystemAttributes(System.Type systemType)
        {
            throw new System.ArgumentException("FATAL: GetSystemAttributes asked to create an unknown Type.");
        }
    }
}
