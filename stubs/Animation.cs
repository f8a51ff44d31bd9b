// Stand-in for Unity's Animator: one table of parameters, the current state, and the
// StateMachineBehaviours that the controller asset puts on each state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>The controller asset's part, set by the host: the behaviours on each state.</summary>
        public Dictionary<string, StateMachineBehaviour[]> behaviours = new Dictionary<string, StateMachineBehaviour[]>();

        public string CurrentState { get; private set; } = "";
        public IReadOnlyDictionary<string, object> Parameters => parameters;

        /// <summary>A trigger is a bool that ResetTrigger or SetBool(false) clears.</summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && value is true;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object value) && value is float f ? f : 0f;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(CurrentState);

        /// <summary>Leaves the current state and enters this one, running their behaviours.</summary>
        public void Play(string stateName)
        {
            foreach (StateMachineBehaviour behaviour in On(CurrentState)) behaviour.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            CurrentState = stateName;
            foreach (StateMachineBehaviour behaviour in On(CurrentState)) behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        private StateMachineBehaviour[] On(string state) =>
            behaviours.TryGetValue(state, out StateMachineBehaviour[] list) ? list : Array.Empty<StateMachineBehaviour>();

        internal override Component CloneFor(GameObject copy)
        {
            Animator animator = (Animator)base.CloneFor(copy);
            animator.parameters = new Dictionary<string, object>(parameters);
            return animator;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state) => this.state = state;

        public bool IsName(string name) => state == name;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
