/*
 * Builds a task-switch trial sequence by testing candidate nodes against the nodes already on
 * NodesStack. GenerateNodeCombination creates one node per TestType, colour, shape and switch-type
 * combination, each with a usage quota, and shuffles them. TestNode chooses the rules by stack
 * size: the first colorTrials slots accept only colour nodes, the next shapeTrials slots accept
 * only shape nodes, and the rest use the normal rules. AddNode and PopNode keep the quota counts
 * and the stay and switch counters matched to the normal part of the stack. PostNodeGeneration
 * then sets the switch, answer and congruence fields on each finished trial.
 */
using AlriDex.Utils;
using AlriDex.Utils.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games.TaskSwitch2.Match
{
	public class TrialsGeneration : DynamicTrials<TaskSwitch2Node, TrialDef, GameDef>
	{
		#region PrivateVariables

		int[] _seeds = { 2, 3, 4, 5, 6, 7, 9, 11, 12, 13, 14, 15, 17, 18, 21, 23, 25, 28, 29, 31, 33, 35, 36, 37, 38, 39, 40, 41, 42, 44, 45, 46, 47, 48, 51, 52, 53, 55 };


		/// <summary>
		/// Maximum number of uses for each node combination, compared by content through
		/// TS2NodeEqualityComparer.
		/// </summary>
		Dictionary<TaskSwitch2Node, int> taskSwitch2NodesRequired;
		/// <summary>
		/// Number of times each combination currently sits in the normal part of the stack; AddNode
		/// raises it and PopNode lowers it.
		/// </summary>
		Dictionary<TaskSwitch2Node, int> taskSwitch2NodesUsed;
		private int[] _trialsPerScenario;
		private int _stayExpected;
		private int _switchExpected;

		private int _stayCounter;
		private int _switchCounter;
		private int actualSceneario = -1;
		private SwitchType _switchType;


		private Congruential _congruential;
		TrialConcurrence[] _trialConcurrences;

		bool hasColorOnly;
		bool hasShapeOnly;

		int colorTrials;
		int shapeTrials;
		int bothTrials;

		#endregion

		#region Constructor

		public TrialsGeneration(bool useHeavyPseudoRandomRules)
		                        : base(useHeavyPseudoRandomRules)
		{ }

		#endregion

		#region Protected Methods

		protected override List<TaskSwitch2Node> GenerateNodeCombination(GameDef gamedef)
		{
			var nodes = new List<TaskSwitch2Node>();

			// Keys compare by TestType, Shape, SwitchType and Color, so any node with the same
			// fields finds the same quota entry.
			taskSwitch2NodesRequired = new Dictionary<TaskSwitch2Node, int>(new TS2NodeEqualityComparer());

			foreach(TestType testType in Enum.GetValues(typeof(TestType)))
			{
				foreach(Colors color in Enum.GetValues(typeof(Colors)))
				{
					foreach(Shapes shape in Enum.GetValues(typeof(Shapes)))
					{
						foreach(SwitchType switchType in Enum.GetValues(typeof(SwitchType)))
						{
							TaskSwitch2Node node = new TaskSwitch2Node(testType, color, shape, switchType);

							// Under the answer rules, colour and shape give the same response for
							// Orange with Sun and for Purple with Moon; these get a quota of 1,
							// and every other combination gets 4.
							bool oncePerExample = ((color == Colors.Orange) && (shape == Shapes.Sun)) ||
								                  ((color == Colors.Purple) && (shape == Shapes.Moon));

							nodes.Add(node);

							taskSwitch2NodesRequired.Add(node, oncePerExample ? 1 : 4);
						}
					}
				}
			}

			List<TaskSwitch2Node> normalKeys = taskSwitch2NodesRequired.Keys.ToList();

			taskSwitch2NodesUsed = new Dictionary<TaskSwitch2Node, int>(new TS2NodeEqualityComparer());

			foreach(var node in normalKeys)
			{
				taskSwitch2NodesUsed.Add(node, 0);
			}

			ArrayUtils.Shuffle(nodes, _numberGenerator);

			return nodes;
		}

		protected override void Init(GameDef gameDef, INumberGenerator numberGenerator)
		{
			// The passed generator only picks a seed from _seeds; the new RandomGenerator drives
			// the base Init and the shuffle in GenerateNodeCombination.
			_numberGenerator = new RandomGenerator(_seeds[numberGenerator.Range(0, _seeds.Length - 1)]);

			// For example, 20 trials with 4 colour-only and 4 shape-only trials give 28.
			_totalTrials = gameDef.trialCount + gameDef.OnlyColorTrials + gameDef.OnlyShapeTrials;

			MaxNodeTestedToGiveUp = 1000 + 1000 * _totalTrials;

			// For example, 11 total trials give ceil(5.5) = 6 expected stays and 5 expected
			// switches.
			_stayExpected = Mathf.CeilToInt(0.5f * _totalTrials);
			_switchExpected = _totalTrials - _stayExpected;

			_stayCounter = _switchCounter = 0;

			hasColorOnly = gameDef.OnlyColorTrials != 0;
			hasShapeOnly = gameDef.OnlyShapeTrials != 0;

			colorTrials = gameDef.OnlyColorTrials;
			shapeTrials = gameDef.OnlyShapeTrials;

			actualSceneario = 0;
			
			base.Init(gameDef, _numberGenerator);
		}

		protected override List<TrialDef> PostNodeGeneration(List<TrialDef> trials)
		{
			
			
			// The first trial is never a switch because of isFirst; every later trial is a switch
			// when its test type differs from the previous trial's.
			TrialDef previousTrial = new TrialDef();

			bool isFirst = true;

			for(int i = 0; i < trials.Count; i++)
			{
				TrialDef item = trials[i];
				item.isASwitch = !isFirst && !(previousTrial.testType == item.testType);

				if(item.testType == TestType.Color)
				{
					item.answer = trials[i].color == Colors.Orange ? SymbolResponse.OrangeSun : SymbolResponse.PurpleMoon;
				}
				else
				{
					item.answer = (item.shape == Shapes.Sun) ? SymbolResponse.OrangeSun : SymbolResponse.PurpleMoon;
				}

				// isCongruent is only ever set true here, when the answer repeats the previous
				// trial's answer.
				if(item.answer ==previousTrial.answer)
				{
					item.isCongruent = true;
				}

				// Writing the item back keeps the change whether TrialDef is a class or a struct.
				trials[i] = item;

				isFirst = false;

				previousTrial = item;
				
			}

			return base.PostNodeGeneration(trials);
		}

		bool TestStaySwithCases(TaskSwitch2Node node, int nodesCount, List<TaskSwitch2Node> _nodes)
		{
			if(nodesCount > 0)
			{
				if((node.SwitchType == SwitchType.Stay) &&
				   (_nodes[0].TestType != node.TestType))
				{
					return false;
				}

				if((node.SwitchType == SwitchType.Switch) &&
				   (_nodes[0].TestType == node.TestType))
				{
					return false;
				}
			}

			if((nodesCount == 0 - (colorTrials + shapeTrials)) &&
			   (node.SwitchType == SwitchType.Switch))
			{
				return false; // no switch in the beginning
			}

			// This enforces the quota: with a quota of 1, a second Orange-Sun node of the same
			// test and switch type is rejected.
			if((taskSwitch2NodesUsed[node] + 1) > taskSwitch2NodesRequired[node])
			{
				return false; // if already exist the required totals produce false
			}

			int stayPoint = (node.SwitchType == SwitchType.Stay) ? 1 : 0;
			int switchPoint = 1 - stayPoint;

			// Counts the stays or switches still allowed if this node is added. With 6 expected
			// stays and 6 already used, a Stay candidate gives -1 and is rejected.
			float diffStaysToExpected = (_stayExpected - _stayCounter - stayPoint);
			float diffSwithesToExpected = (_switchExpected - _switchCounter - switchPoint);

			if(diffStaysToExpected < 0)
			{
				return false;
			}

			if(diffSwithesToExpected < 0)
			{
				return false;
			}

			return true;
		}

		bool TestSameCorrectAnswer(TaskSwitch2Node node, int nodesCount, List<TaskSwitch2Node> _nodes)
		{
			// Rejects the candidate if it would be the fourth same response in a row, that is, it
			// matches the three nodes listed first from NodesStack.
			if(nodesCount > 2)
			{
				if((node.SymbolResponse == SymbolResponse.OrangeSun) &&
				   (_nodes[0].SymbolResponse == SymbolResponse.OrangeSun) &&
				   (_nodes[1].SymbolResponse == SymbolResponse.OrangeSun) &&
				   (_nodes[2].SymbolResponse == SymbolResponse.OrangeSun))
				{
					return false;
				}

				if((node.SymbolResponse == SymbolResponse.PurpleMoon) &&
				   (_nodes[0].SymbolResponse == SymbolResponse.PurpleMoon) &&
				   (_nodes[1].SymbolResponse == SymbolResponse.PurpleMoon) &&
				   (_nodes[2].SymbolResponse == SymbolResponse.PurpleMoon))
				{
					return false;
				}
			}

			return true;
		}

		bool TestSameType(TaskSwitch2Node node, int nodesCount, List<TaskSwitch2Node> _nodes)
		{
			// Rejects four nodes of the same test type in a row.
			if(nodesCount > 2)
			{
				if((_nodes[0].TestType == node.TestType) &&
				   (_nodes[0].TestType == _nodes[1].TestType) &&
				   (_nodes[1].TestType == _nodes[2].TestType))
				{
					return false;
				}
			}

			return true;
		}

		bool TestSameStimulusAndResponse(TaskSwitch2Node node, int nodesCount, List<TaskSwitch2Node> _nodes)
		{
			// Rejects the candidate if it would make a third consecutive node with the same colour
			// and shape.
			if(nodesCount > 1)
			{
				if((_nodes[0].Color == node.Color) &&
				   (_nodes[0].Shape == node.Shape) &&
				   (_nodes[0].Color == _nodes[1].Color) &&
				   (_nodes[0].Shape == _nodes[1].Shape))
				{
					return false;
				}
			}

			return true;
		}

		private bool TestNormalNode(TaskSwitch2Node node, int nodesCount, List<TaskSwitch2Node> _nodes)
		{
			if(!TestStaySwithCases(node, nodesCount, _nodes))
			{
				return false;
			}

			if(!TestSameCorrectAnswer(node, nodesCount, _nodes))
			{
				return false;
			}

			// Without the heavy rules, only the stay/switch balance, the quotas and the answer-run
			// limit apply.
			if(!UseHeavyPseudoRandomRules)
			{
				return true;
			}

			//-------------------------------------

			if(!TestSameStimulusAndResponse(node, nodesCount, _nodes))
			{
				return false;
			}

			if(!TestSameType(node, nodesCount, _nodes))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Used for the colour-only slots; unlike normal nodes, these skip the quota and
		/// stay/switch checks.
		/// </summary>
		private bool TestOnlyColorNode(TaskSwitch2Node node, int nodesCount, List<TaskSwitch2Node> _nodes)
		{
			if(node.TestType != TestType.Color)
			{
				return false;
			}

			if(!TestSameCorrectAnswer(node, nodesCount, _nodes))
			{
				return false;
			}

			if(!UseHeavyPseudoRandomRules)
			{
				return true;
			}

			//-------------------------------------

			if(!TestSameStimulusAndResponse(node, nodesCount, _nodes))
			{
				return false;
			}

			return true;
		}

		private bool TestOnlyShapeNode(TaskSwitch2Node node, int nodesCount, List<TaskSwitch2Node> _nodes)
		{
			if(node.TestType != TestType.Shape)
			{
				return false;
			}

			if(!TestSameCorrectAnswer(node, nodesCount, _nodes))
			{
				return false;
			}

			if(!UseHeavyPseudoRandomRules)
			{
				return true;
			}

			//-------------------------------------

			if(!TestSameStimulusAndResponse(node, nodesCount, _nodes))
			{
				return false;
			}

			return true;
		}

		protected override bool TestNode(TaskSwitch2Node node)
		{
			// The three branches split the stack into colour-only slots, then shape-only slots,
			// then normal slots. For example, with 4 colour and 3 shape trials, sizes 0-3 test
			// colour nodes, 4-6 test shape nodes, and 7 or more use the normal rules.
			List<TaskSwitch2Node> _nodes = NodesStack.ToList();

			if(NodesStack.Count >= (shapeTrials + colorTrials))
			{
				int normalNodesCount = _nodes.Count - (colorTrials + shapeTrials);

				return TestNormalNode(node,normalNodesCount,_nodes);
			}
			else if(NodesStack.Count >= colorTrials)
			{
				int normalNodesCount = _nodes.Count - colorTrials;

				return TestOnlyShapeNode(node, normalNodesCount, _nodes);
			}
			else
			{
				int normalNodesCount = _nodes.Count - colorTrials;

				return TestOnlyColorNode(node, normalNodesCount, _nodes);
			}
		}

		protected override void AddNode(TaskSwitch2Node node)
		{
			// The size is checked before the push, and PopNode checks it after the pop. So a node
			// counted when added is exactly the one uncounted when removed.
			if(NodesStack.Count >= (shapeTrials + colorTrials))
			{
				taskSwitch2NodesUsed[node]++;
				if(node.SwitchType == SwitchType.Stay)
				{
					_stayCounter++;
				}
				else
				{
					_switchCounter++;
				}
			}
			base.AddNode(node);

		}

		protected override TaskSwitch2Node PopNode()
		{
			TaskSwitch2Node node = base.PopNode();

			if(NodesStack.Count >= (shapeTrials + colorTrials))
			{
				taskSwitch2NodesUsed[node]--;

				try
				{
					if(node.SwitchType == SwitchType.Stay)
					{
						_stayCounter--;
					}
					else
					{
						_switchCounter--;
					}
				}
				catch { }
			}
			
			return node;
		}

		#endregion
	}


	/// <summary>
	/// A candidate trial. SymbolResponse is fixed by the constructors: colour trials answer by
	/// colour and shape trials by shape.
	/// </summary>
	public class TaskSwitch2Node : BaseNode<TaskSwitch2Node, TrialDef>
	{
		public TaskSwitch2Node() : base()
		{ }

		public TestType TestType;
		public Colors Color;
		public Shapes Shape;

		public SymbolResponse SymbolResponse;
		public SwitchType SwitchType = SwitchType.Stay;


		public TaskSwitch2Node(TestType testType, Colors color, Shapes shape)
		{
			TestType = testType;
			Color = color;
			Shape = shape;


			if(testType == TestType.Color)
			{
				SymbolResponse = color == Colors.Orange ? SymbolResponse.OrangeSun:SymbolResponse.PurpleMoon;
			}
			else
			{
				SymbolResponse = shape == Shapes.Sun ? SymbolResponse.OrangeSun : SymbolResponse.PurpleMoon;
			}
		}

		public TaskSwitch2Node(TestType testType, Colors color, Shapes shape, SwitchType switchType)
		{
			TestType = testType;
			Color = color;
			Shape = shape;

			if(testType == TestType.Color)
			{
				SymbolResponse = color == Colors.Orange ? SymbolResponse.OrangeSun : SymbolResponse.PurpleMoon;
			}
			else
			{
				SymbolResponse = shape == Shapes.Sun ? SymbolResponse.OrangeSun : SymbolResponse.PurpleMoon;
			}

			SwitchType = switchType;
		}

		/// <summary>
		/// The response is recalculated from the copied test type, colour and shape rather than
		/// copied.
		/// </summary>
		public TaskSwitch2Node(TaskSwitch2Node node)
		{
			TestType = node.TestType;
			Color = node.Color;
			Shape = node.Shape;

			if(TestType == TestType.Color)
			{
				SymbolResponse = Color == Colors.Orange ? SymbolResponse.OrangeSun : SymbolResponse.PurpleMoon;
			}
			else
			{
				SymbolResponse = Shape == Shapes.Sun ? SymbolResponse.OrangeSun : SymbolResponse.PurpleMoon;
			}
			SwitchType = node.SwitchType;
		}

		/// <summary>
		/// SwitchType is not passed on; PostNodeGeneration calculates isASwitch again from the test
		/// types.
		/// </summary>
		public override TrialDef TransformNodeToTrialDef()
		{
			return new TrialDef(TestType, Shape, Color);
		}
	}

	public class TS2NodeEqualityComparer : IEqualityComparer<TaskSwitch2Node>
	{
		public bool Equals(TaskSwitch2Node x, TaskSwitch2Node y)
		{
			return (x.TestType == y.TestType) &
			       (x.Shape == y.Shape) &
			       (x.SwitchType == y.SwitchType) &
			       (x.Color == y.Color);
		}

		public int GetHashCode(TaskSwitch2Node obj)
		{
			// The hash uses the same four fields as Equals, so nodes that are equal always hash
			// alike.
			return (obj.TestType.ToString() + "|" + obj.SwitchType.ToString() + "|" + obj.Shape.ToString() + "|" + obj.Color.ToString()).GetHashCode();
		}
	}

	/// <summary>
	/// Tracks how many trials of one switch type have been counted, and limits a switch-type and
	/// congruence pair to Concurrence uses per Every trials.
	/// </summary>
	public class TrialConcurrence
	{
		public SwitchType SwitchType;
		public Congruential Congruential;
		public readonly int Concurrence;
		public readonly int Every;

		public int Count;

		public TrialConcurrence(SwitchType switchType, Congruential congruential,int concurrence, int every, int TotalTrials)
		{
			SwitchType = switchType;
			Congruential = congruential;
			Concurrence = concurrence;
			Every = every;
			Count = 0;
		}

		/// <summary>
		/// Counts by switch type only; the Congruential value is ignored here.
		/// </summary>
		public bool IncreaseCountIfEqual(SwitchType switchType)
		{
			if(SwitchType != switchType)
				return false;

			Count++;
			return true;
		}

		public bool DecreaseTrialIfEqual(SwitchType switchType)
		{
			if(SwitchType != switchType)
				return false;

			Count--;
			return true;

		}

		public bool CanUseThisConfig(int currentTrials, int TotalTrials, SwitchType switchType, Congruential congruential)
		{
			if((SwitchType != switchType) || (Congruential != congruential))
				return true;

			currentTrials++;

			// For example, with Concurrence 2, Every 5 and 6 current trials, ceil(7 / 5) = 2 gives
			// a limit of 4, so a Count of 3 passes and a Count of 4 fails.
			if((Count+1) > Concurrence * Mathf.CeilToInt((float)currentTrials/Every))
				return false;

			return true;
		}
	}



}
