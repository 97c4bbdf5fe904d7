using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Mathematics;

namespace Algorithm.RandomSequenceConstraint
{
    /// <summary>
    /// A subclass of `ElementTypeSequenceGenerator` that also takes in
    /// a list of constraints to evaluate against each sampled element
    /// </summary>
    public class ConstrainedElementTypeSequenceGenerator : ElementTypeSequenceGenerator
    {
        private readonly List<IRandomSequenceConstraint>    constraints;

        public ConstrainedElementTypeSequenceGenerator(int[] elementCount, IEnumerable<IRandomSequenceConstraint> constraints) : base(elementCount)
        {
            
            // ToList copies the constraints, so later edits to the source list do not reach this
            // generator.
            this.constraints = constraints.ToList();
        }
        
        /// <summary>
        /// Tests sampled element against a list of constraints
        /// </summary>
        protected override bool TestElement(int elementType)
        {
            // Every constraint must allow the element; with no constraints every element passes.
            return constraints.All(constraint => constraint.IsAllowed(elementType, CurrentSequence));
        }
    }
}
