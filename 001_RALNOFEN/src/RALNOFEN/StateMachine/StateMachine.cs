/*
 * Pairs a condition interface for guarding transitions with a trigger-driven machine. The machine
 * stores each state's outgoing transitions in the order they were added. TriggerCondition ties a
 * condition to the machine's shared set of active triggers, and every pass empties that set when
 * it ends. A transitioning flag makes nested calls leave the work to the pass already running.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNOFEN.StateMachine
{
    public interface ITransitionCondition
    {
        bool IsMet { get; }

        // Called when the transition that holds this condition is taken.
        void Consume();
    }

    // A finite state machine driven by triggers. Start enters the entry state; Update runs the current state's
    // update; ActivateTriggerImmediate takes every transition the trigger opens from the current state at once
    // (also when called from inside a state's enter, exit or update). A trigger that opens no transition is dropped.
    public class StateMachine<TBool, TTrigger>
        where TTrigger : struct
    {
        /// <summary>
        /// When true, each transition taken is logged.
        /// </summary>
        private readonly bool verbose;
        private readonly List<State> states = new List<State>();
        /// <summary>
        /// Each state's outgoing transitions in the order they were added; the first one whose
        /// condition is met wins.
        /// </summary>
        private readonly Dictionary<State, List<(State target, ITransitionCondition condition)>> transitions =
            new Dictionary<State, List<(State, ITransitionCondition)>>();
        /// <summary>
        /// Triggers raised during the current pass; Consume removes one, and the set is emptied
        /// when the pass ends, so triggers never carry over to a later call.
        /// </summary>
        private readonly HashSet<TTrigger> activeTriggers = new HashSet<TTrigger>();

        private State entryState;
        /// <summary>
        /// Set while Start enters the entry state or a pass runs; ProcessTransitions returns at
        /// once while it is set.
        /// </summary>
        private bool transitioning;

        public State CurrentState { get; private set; }

        public StateMachine(bool verbose)
        {
            this.verbose = verbose;
        }

        /// <summary>
        /// A second call replaces the entry state; Start needs one, because EnterState calls
        /// OnEnter on it.
        /// </summary>
        public void AddEntryState(State state)
        {
            AddState(state);
            entryState = state;
        }

        public void AddState(State state)
        {
            // Contains makes adding the same state twice harmless, and the state keeps the
            // transitions it already has.
            if (!states.Contains(state))
            {
                states.Add(state);
                transitions[state] = new List<(State, ITransitionCondition)>();
            }
        }

        public void AddTransition(State from, State to, ITransitionCondition condition)
        {
            // Both ends are registered here, so transitions can be declared without calling
            // AddState first.
            AddState(from);
            AddState(to);
            transitions[from].Add((to, condition));
        }

        public ITransitionCondition CreateTriggerCondition(TTrigger trigger)
        {
            return new TriggerCondition(this, trigger);
        }

        public void Start()
        {
            // Triggers left over from an earlier run are thrown away.
            activeTriggers.Clear();
            // While the flag is set, a trigger the entry state raises from OnEnter only collects
            // in activeTriggers, and no pass starts before the entry has finished.
            transitioning = true;
            try
            {
                EnterState(entryState);
            }
            finally
            {
                transitioning = false;
            }

            // Takes any transitions opened by triggers that the entry state raised.
            ProcessTransitions();
        }

        public void Update()
        {
            // Update does not look at transitions; conditions are checked only by Start and
            // ActivateTriggerImmediate.
            CurrentState?.OnUpdate();
        }

        public void ActivateTriggerImmediate(TTrigger trigger)
        {
            activeTriggers.Add(trigger);
            ProcessTransitions();
        }

        private void ProcessTransitions()
        {
            if (transitioning)
            {
                // The outer call takes the transition once the current state change is finished
                return;
            }

            transitioning = true;
            try
            {
                // Loops to follow a chain: if trigger T takes A to B, and B's OnEnter returns
                // trigger U, and B has a transition on U to C, then the same pass goes on to C.
                while (CurrentState != null && TryFindTransition(out State target, out ITransitionCondition condition))
                {
                    // Consumed before exit and enter, so the same trigger cannot also open a
                    // transition out of the new state.
                    condition.Consume();

                    if (verbose)
                    {
                        Debug.Log($"[StateMachine] {CurrentState.Name} -> {target.Name}");
                    }

                    CurrentState.OnExit();
                    EnterState(target);
                }
            }
            finally
            {
                // Clearing here drops every trigger that opened no transition, including one
                // raised by the last state entered.
                activeTriggers.Clear();
                transitioning = false;
            }
        }

        private void EnterState(State state)
        {
            CurrentState = state;
            state.OnEnter();

            // The entered state's trigger joins the set, and the loop in ProcessTransitions picks
            // it up.
            if (state is TriggeringLambdaState<TTrigger> triggeringState && triggeringState.EnterTrigger.HasValue)
            {
                activeTriggers.Add(triggeringState.EnterTrigger.Value);
            }
        }

        private bool TryFindTransition(out State target, out ITransitionCondition condition)
        {
            // CurrentState is always a key here, because every state entered was registered
            // through AddEntryState or AddTransition.
            foreach ((State to, ITransitionCondition transitionCondition) in transitions[CurrentState])
            {
                if (transitionCondition.IsMet)
                {
                    target = to;
                    condition = transitionCondition;
                    return true;
                }
            }

            target = null;
            condition = null;
            return false;
        }

        /// <summary>
        /// Met while its trigger is in the machine's active set; Consume removes it, so two
        /// transitions from one state that wait on the same trigger never both fire.
        /// </summary>
        private class TriggerCondition : ITransitionCondition
        {
            private readonly StateMachine<TBool, TTrigger> machine;
            private readonly TTrigger trigger;

            public TriggerCondition(StateMachine<TBool, TTrigger> machine, TTrigger trigger)
            {
                this.machine = machine;
                this.trigger = trigger;
            }

            public bool IsMet => machine.activeTriggers.Contains(trigger);

            public void Consume() => machine.activeTriggers.Remove(trigger);
        }
    }
}
