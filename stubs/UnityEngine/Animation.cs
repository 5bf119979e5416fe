// Plain stand-in for the game engine's animation and rendering components (UnityEngine); nothing is drawn.
// The Animator takes its states and transitions from the scene (the controller asset).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine;

public class Animator : Behaviour
{
    readonly Dictionary<string, float> rootSpeeds = new();
    readonly List<(string from, string to, string condition, float exitTime)> transitions = new();
    readonly Dictionary<string, float> floats = new();
    readonly HashSet<string> triggers = new();
    string state;
    float timeInState;

    // Scene content. The first state is the default; a state's root motion moves its object forward.
    public void AddState(string name, float rootSpeed = 0)
    {
        rootSpeeds[name] = rootSpeed;
        state ??= name;
    }

    // from null is any state. The condition is a trigger name, "Param>value", "Param<value" or null;
    // the transition waits until exitTime seconds have passed in the state.
    public void AddTransition(string from, string to, string condition, float exitTime = 0) =>
        transitions.Add((from, to, condition, exitTime));

    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    public void SetTrigger(string name) => triggers.Add(name);
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

    internal void Evaluate()
    {
        timeInState += Time.deltaTime;
        transform.position += transform.forward * rootSpeeds[state] * Time.deltaTime;
        var t = transitions.FirstOrDefault(t => (t.from == state || t.from == null && t.to != state) && timeInState >= t.exitTime && Holds(t.condition));
        if (t.to == null) return;
        if (t.condition != null) triggers.Remove(t.condition);
        state = t.to;
        timeInState = 0;
    }

    bool Holds(string condition)
    {
        if (condition == null) return true;
        int i = condition.IndexOfAny(new[] { '<', '>' });
        if (i < 0) return triggers.Contains(condition);
        float value = GetFloat(condition.Substring(0, i)), limit = float.Parse(condition.Substring(i + 1), CultureInfo.InvariantCulture);
        return condition[i] == '<' ? value < limit : value > limit;
    }
}

public struct AnimatorStateInfo
{
    readonly string name;
    public AnimatorStateInfo(string name) { this.name = name; }
    public bool IsName(string name) => this.name == name;
}

// Legacy clip player: plays nothing, there is no model to move.
public class Animation : Behaviour
{
    public void Play(string animation) { }
    public void Stop() { }
}

public class Renderer : Component
{
    public bool enabled = true;
}
