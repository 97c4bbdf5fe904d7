/*
 * Generates an ordered list of trials by depth-first search with backtracking. GenerateTrials
 * takes the next candidate at the current level and keeps it when the subclass's TestNode accepts
 * it. It then descends into a shuffled copy of all combinations, and pops back a level when one
 * runs empty. Once NodesStack holds _totalTrials nodes, they become trial definitions in
 * acceptance order. Failures throw exceptions that carry the generator's seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRATIX.ACE.Core;
using AlriDex.Utils;
using JetBrains.Annotations;
using UnityEngine;
using Random = System.Random;
using LANRATIX.ACE.Games.GenericGame;

namespace LANRATIX.ACE.Games {
	public abstract class DynamicTrials<Node, TrialDef, Gamedef>
		where Node : BaseNode<Node, TrialDef>, new()
		where TrialDef : new()
		where Gamedef : BaseGameDefinition, new() {
		protected int MaxNodeTestedToGiveUp = 5000;

		protected Stack<Node> NodesStack;

		protected bool UseHeavyPseudoRandomRules;

		private List<Node> _nodeCombinations;
		private List<Node> _currentSubLevelNodes;
		private List<Node> _firstLevelNodes;
		private bool _initialized;

		protected INumberGenerator _numberGenerator;
		protected int _totalTrials;

		public DynamicTrials(bool useHeavyPseudoRandomRules) {
			UseHeavyPseudoRandomRules = useHeavyPseudoRandomRules;
		}

		protected virtual void Init(Gamedef gamedef, INumberGenerator numberGenerator) {
			_numberGenerator = numberGenerator;
			NodesStack = new Stack<Node>();
			var list = GenerateNodeCombination(gamedef);
			// _firstLevelNodes is the same list object as _currentSubLevelNodes here, so
			// candidates removed at the top level are gone for good; only deeper levels get fresh
			// copies.
			_nodeCombinations = new List<Node>(list);
			_currentSubLevelNodes = new List<Node>(_nodeCombinations);
			_firstLevelNodes = _currentSubLevelNodes;
			_initialized = true;
		}
		protected virtual List<Node> GenerateNodeCombination(Gamedef gamedef) {
			return new List<Node>();
		}

		public virtual List<TrialDef> GenerateTrials(Gamedef gameDef, INumberGenerator numberGenerator) {
			if(!UseHeavyPseudoRandomRules)
				DebugX.LogWarning("Game heavy Pseudo-random-rules DISABLED");

			Init(gameDef, numberGenerator);

			if (!_initialized)
			{
				throw new Exception("Not Initialized");
			}

			var tries = 0;
			// _totalTrials is not set in this class, so a subclass must set it; at 0 the loop
			// never runs and an empty list is returned.
			while (NodesStack.Count < _totalTrials) {
				// tries counts every tested candidate, accepted or not, and is checked before the
				// test, so at most 5001 tests run with the default limit.
				if (tries > MaxNodeTestedToGiveUp) {
					throw new NodeTestCountExceeded(tries, _numberGenerator.GetSeed());
				}

				// Each pop discards the last accepted node and reopens its parent's remaining
				// candidates; the popped node was already removed from that list, so it is not
				// retried.
				while (_currentSubLevelNodes.Count == 0) {
					if (NodesStack.Count < 1 && _firstLevelNodes.Count == 0)
						throw new NodeChildrenExhausted(tries, _numberGenerator.GetSeed());

					PopNode();
				}

				var randomLevelNode = GetRandomLevelNode();
				if (TestNode(randomLevelNode)) {
					AddNode(randomLevelNode);
					_currentSubLevelNodes = randomLevelNode.subNodes;
				}

				tries++;
			}
			var result = new List<TrialDef>();
			// Stack.ToList yields the newest node first; reversing gives acceptance order.
			var finalstack = NodesStack.ToList();
			finalstack.Reverse();

			PreTransformNodeToTrialDef(ref finalstack);

			foreach (var node in finalstack) {
				result.Add(node.TransformNodeToTrialDef());
			}
			result = PostNodeGeneration(result);
			return result;
		}
		
		protected virtual void PreTransformNodeToTrialDef(ref List<Node> stack) {}
		protected virtual List<TrialDef> PostNodeGeneration(List<TrialDef> trials) { return trials; }

		protected abstract bool TestNode(Node node);

		protected virtual Node PopNode() {
			var node = new Node();
			if (NodesStack.Count > 0) {
				node = NodesStack.Pop();
				_currentSubLevelNodes = NodesStack.Count == 0 ? _firstLevelNodes : NodesStack.Peek().subNodes;
			}
			else {
				_currentSubLevelNodes = _firstLevelNodes;
			}
			return node;
		}

		protected virtual void AddNode(Node node) {
			NodesStack.Push(node);
		}

		private Node GetRandomLevelNode() {
			// The first candidate is always taken. The randomness comes from the shuffled child
			// lists built below, while the first level keeps the order GenerateNodeCombination
			// returned.
			var index = 0;
			var randomNode = new Node();
			try
			{
				randomNode = (Node)_currentSubLevelNodes[index].Clone();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			_currentSubLevelNodes.RemoveAt(index);
			randomNode.subNodes = GetRandomSubLevels();
			return randomNode;
		}

		private List<Node> GetRandomSubLevels() {
			var array = new List<Node>(_nodeCombinations);
			array.Shuffle(_numberGenerator);
			return array;
		}

		[Pure]
		protected static bool AreEnoughSeparators(float separators,float occurrences, float maxOccurrences) {
			//(SE = 1/MO)           SE:1:MO
			if (occurrences <= maxOccurrences) {
				return true;
			}
			// Example: maxOccurrences 2 and occurrences 4 give an optimum of 0.5; separators 1
			// gives 1/(4-2) = 0.5, which passes, while separators 0 fails.
			var optimalSeparation = 1/maxOccurrences;
			var actualSeparation = separators / (occurrences - maxOccurrences);
			return actualSeparation >= optimalSeparation;
		}
	}

	public class NodeTestCountExceeded : Exception
	{
		public int RandomSeed;
		public int TestsPerformed;
		public NodeTestCountExceeded(int testsPerformed, int randomSeed) : base(String.Format("Maximum number of node tests exceeded {0} with random seed {1}", testsPerformed, randomSeed))
		{
			RandomSeed = randomSeed;
			TestsPerformed = testsPerformed;
		}
	}

	public class NodeChildrenExhausted : Exception
	{
		public int RandomSeed;
		public int TestsPerformed;
		public NodeChildrenExhausted(int testsPerformed, int randomSeed) : base(String.Format("All tree nodes tested: {0}, with random seed {1}", testsPerformed, randomSeed))
		{
			RandomSeed = randomSeed;
			TestsPerformed = testsPerformed;
		}
	}

	public abstract class BaseNode<T, TrialDef> : ICloneable where TrialDef : new() {
		public abstract TrialDef TransformNodeToTrialDef();

		public object Clone(){
			return this.MemberwiseClone();
		}

		public List<T> subNodes = new List<T>();
	}
}
