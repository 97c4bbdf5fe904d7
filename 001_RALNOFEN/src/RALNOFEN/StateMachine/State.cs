using System;

namespace RALNOFEN.StateMachine
{
    // Values of the bool parameters of a StateMachine; a machine that uses none takes this type.
    public enum StateBool
    {
    }

    public abstract class State
    {
        public string Name { get; }

        protected State(string name)
        {
            Name = name;
        }

        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        public virtual void OnUpdate() { }

        public override string ToString() => Name;
    }

    // A state whose enter, exit and update work are given as delegates.
    public class UpdatingLambdaState : State
    {
        private readonly Action onEnter;
        private readonly Action onExit;
        private readonly Action onUpdate;

        public UpdatingLambdaState(string name, Action onEnter, Action onExit, Action onUpdate)
            : base(name)
        {
            this.onEnter = onEnter;
            this.onExit = onExit;
            this.onUpdate = onUpdate;
        }

        public override void OnEnter() => onEnter?.Invoke();
        public override void OnExit() => onExit?.Invoke();
        public override void OnUpdate() => onUpdate?.Invoke();
    }

    // A state that, on entering, runs a delegate whose result (if any) is the trigger the machine activates next.
    public class TriggeringLambdaState<TTrigger> : State
        where TTrigger : struct
    {
        private readonly Func<TTrigger?> onEnter;

        public TTrigger? EnterTrigger { get; private set; }

        public TriggeringLambdaState(string name, Func<TTrigger?> onEnter)
            : base(name)
        {
            this.onEnter = onEnter;
        }

        public override void OnEnter() => EnterTrigger = onEnter?.Invoke();
    }
}
