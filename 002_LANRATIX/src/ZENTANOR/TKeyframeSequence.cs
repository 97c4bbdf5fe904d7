/*
 * Plays a list of sequence nodes, either one after another or all at once, then calls the
 * completion given to Play. Sequential play advances from each node's completion callback, and
 * event nodes can hold the chain until the event delegate calls back. Before they run, nested
 * sequences reached through node refs can receive this sequence's play and event delegates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ZENTANOR
{
	public class TKeyframeSequence : ProtoElement
	{
		public bool sequential = true;
		public bool forwardDelegates = true;
		public List<TKeyframeSequenceNode> nodes;
		public ITKeyframeSequencePlayDelegate sequencePlayDelegate;
		public ITKeyframeSequenceEventDelegate sequenceEventDelegate; 

		private Action<TKeyframeSequence> _sequenceDone;
		private int _doneCount = 0;

		public void Play(Action<TKeyframeSequence> sequenceDone)
		{
			_sequenceDone = sequenceDone;
			if (sequential)
			{
				// Passing null starts at the first node: IndexOf(null) is -1, so the index becomes
				// 0. With an empty list, PlayDone runs at once.
				PlayNext(null);
			}
			else
			{
				RunAllAtOnce();
			}
		}

		private void RunAllAtOnce()
		{
			_doneCount = 0;
			foreach (var node in nodes)
			{
				ForwardDelegates(node);
				sequencePlayDelegate?.SequenceWillPlay(this, node);
				// Node completions may arrive in any order; only their count matters.
				node.Play(null, PlayNonSequentialNodeDone);
			}
		}

		private void PlayNonSequentialNodeDone(TKeyframeSequenceNode node)
		{
			if (node is TKeyframeSequenceEventNode)
			{
				var eventNode = node as TKeyframeSequenceEventNode;
				// The delegate gets no callback here, so events never hold up the other nodes.
				sequenceEventDelegate?.SequenceEvent(this, eventNode, null);
			}
			sequencePlayDelegate?.SequenceDidPlay(this, node);
			_doneCount++;
			if (_doneCount >= nodes.Count)
			{
				PlayDone();
			}
		}

		private void PlayNext(TKeyframeSequenceNode currNode)
		{
			// A node listed twice resolves to its first position.
			var idx = nodes.IndexOf(currNode) + 1;
			if (idx >= nodes.Count)
			{
				PlayDone();
				return;
			}

			currNode = nodes[idx];
			ForwardDelegates(currNode);
			sequencePlayDelegate?.SequenceWillPlay(this, currNode);

			currNode.Play(null, PlayNodeDone);
		}

		private void ForwardDelegates(TKeyframeSequenceNode node)
		{
			if (forwardDelegates && node is TKeyframeSequenceNodeRef)
			{
				var nodeRef = node as TKeyframeSequenceNodeRef;
				nodeRef.sequence.sequenceEventDelegate = sequenceEventDelegate;
				nodeRef.sequence.sequencePlayDelegate = sequencePlayDelegate;
			}
		}

		private void PlayNodeDone(TKeyframeSequenceNode node)
		{
			if (node is TKeyframeSequenceEventNode)
			{
				var eventNode = node as TKeyframeSequenceEventNode;
				if (sequenceEventDelegate != null)
				{
					// The sequence waits until the delegate invokes NodeEventHandled; without a
					// delegate it continues at once.
					sequenceEventDelegate.SequenceEvent(this, eventNode, NodeEventHandled);
				}
				else
				{
					NodeEventHandled(node);
				}
			}
			else
			{
				sequencePlayDelegate?.SequenceDidPlay(this, node);
				PlayNext(node);
			}
		}

		private void NodeEventHandled(TKeyframeSequenceNode node)
		{
			sequencePlayDelegate?.SequenceDidPlay(this, node);
			PlayNext(node);
		}

		private void PlayDone()
		{
			var completion = _sequenceDone;
			// Cleared before invoking, so a Play started from the completion keeps its new
			// callback and a repeated PlayDone does nothing.
			_sequenceDone = null;
			completion?.Invoke(this);
		}

		#region Editor Functions


		public virtual void EditorUpdateList()
		{
			nodes = new List<TKeyframeSequenceNode>();
			foreach (Transform tran in transform)
			{
				var node = tran.gameObject.GetComponent<TKeyframeSequenceNode>();
				if (node != null)
				{
					if (node.isEnabled == true)
					{
						nodes.Add(node);
					}
				}
			}
		}

		#endregion
	}
}
