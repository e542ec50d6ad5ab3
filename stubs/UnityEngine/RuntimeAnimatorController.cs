// Stand-in for the Unity engine's RuntimeAnimatorController: the states, parameters and
// transitions of an animator controller, read from src/Resources/NAME.controller.json by the
// Resources loader through FromJson. It holds data only; each Animator keeps its own runtime state.
//
// File format (comments and trailing commas allowed):
// {
//   "defaultState": "Idle",                 // optional: the first state when absent
//   "parameters": [
//     {"name": "Show",  "type": "Trigger"},
//     {"name": "Open",  "type": "Bool",  "default": false},
//     {"name": "Count", "type": "Int",   "default": 0},
//     {"name": "Speed", "type": "Float", "default": 0.0}
//   ],
//   "states": [
//     {"name": "Idle",
//      "behaviours": [{"type": "Belsavel.Foo.SomeStateBehaviour", "fields": {"someField": 1}}]},
//     {"name": "Shown", "stateMachine": "Visible", "tag": "UI", "length": 1.0}
//   ],
//   "transitions": [
//     {"from": "Idle", "to": "Shown", "conditions": [{"parameter": "Show"}]},
//     {"from": "Any", "to": "Idle", "canTransitionToSelf": false,
//      "conditions": [{"parameter": "Open", "mode": "IfNot"}]},
//     {"from": "Shown", "to": "Idle", "exitTime": 0.5}
//   ]
// }
// - parameters: type Trigger, Bool, Int or Float; "default" is the initial value (0/false).
// - states: "behaviours" are StateMachineBehaviour types by full or short name; "fields" set
//   public or [SerializeField] instance fields by name (numbers, strings, bools, enums by name
//   or number, anything System.Text.Json reads). "stateMachine" (optional) names the sub-state
//   machine the state belongs to: OnStateMachineEnter/Exit are called on a state's behaviours
//   when the machine changes (and on the default state when the Animator starts). "length" is
//   the state's duration in seconds for normalizedTime (default 1), "tag" answers IsTag.
// - transitions: "from" a state name, or "Any"/"AnyState"/absent for any state. All conditions
//   must hold: Trigger (mode "If", the default; the trigger is consumed when the transition
//   fires), Bool ("If" = true, "IfNot" = false), Int ("Equals", "NotEqual", "Greater", "Less"
//   against "threshold"), Float ("Greater", "Less"). "exitTime" (seconds in the state) adds a
//   time condition; a transition with neither conditions nor exitTime never fires. Transitions
//   from any state may re-enter the current state unless "canTransitionToSelf" is false (the
//   engine's default is true). The current state's transitions are tried first, in file order,
//   then those from any state; one transition at most per frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [SerializeField] internal string _defaultState;
        [SerializeField] internal StateData[] _states = new StateData[0];
        [SerializeField] internal ParameterData[] _parameters = new ParameterData[0];
        [SerializeField] internal TransitionData[] _transitions = new TransitionData[0];

        internal enum ParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

        internal enum ConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

        [Serializable]
        internal sealed class StateData
        {
            public string name;
            public string stateMachine;
            public string tag;
            public float length = 1f;
            public BehaviourData[] behaviours = new BehaviourData[0];

            public string FullPath { get { return "Base Layer." + (stateMachine != null ? stateMachine + "." : "") + name; } }
            public int MachineHash { get { return Animator.StringToHash("Base Layer" + (stateMachine != null ? "." + stateMachine : "")); } }
        }

        [Serializable]
        internal sealed class BehaviourData
        {
            public string type;
            public string[] fieldNames = new string[0];
            public string[] fieldJson = new string[0];
        }

        [Serializable]
        internal sealed class ParameterData
        {
            public string name;
            public ParameterType type;
            public float defaultFloat;
            public int defaultInt;
            public bool defaultBool;
        }

        [Serializable]
        internal sealed class TransitionData
        {
            public string from;
            public string to;
            public bool hasExitTime;
            public float exitTime;
            public bool canTransitionToSelf = true;
            public ConditionData[] conditions = new ConditionData[0];
        }

        [Serializable]
        internal sealed class ConditionData
        {
            public string parameter;
            public ConditionMode mode;
            public float threshold;
        }

        internal StateData FindState(string stateName)
        {
            return _states.FirstOrDefault(s => s.name == stateName) ?? _states.FirstOrDefault(s => s.FullPath == stateName);
        }

        internal StateData FindState(int hash)
        {
            return _states.FirstOrDefault(s => Animator.StringToHash(s.name) == hash || Animator.StringToHash(s.FullPath) == hash);
        }

        internal ParameterData FindParameter(string parameterName)
        {
            return _parameters.FirstOrDefault(p => p.name == parameterName);
        }

        /// <summary>Reads a controller file (format at the top of this file).</summary>
        internal static RuntimeAnimatorController FromJson(string name, string json)
        {
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (var doc = JsonDocument.Parse(json, options))
            {
                var root = doc.RootElement;
                var c = new RuntimeAnimatorController();
                c.name = name;
                c._parameters = Items(root, "parameters").Select(p => ReadParameter(name, p)).ToArray();
                c._states = Items(root, "states").Select(s => ReadState(name, s)).ToArray();
                if (c._states.Length == 0) throw new FormatException("Animator controller '" + name + "' has no states.");
                c._defaultState = Str(root, "defaultState") ?? c._states[0].name;
                if (c.FindState(c._defaultState) == null)
                    throw new FormatException("Animator controller '" + name + "': default state '" + c._defaultState + "' is not a state.");
                var transitions = new List<TransitionData>();
                foreach (var t in Items(root, "transitions"))
                {
                    var data = ReadTransition(t);
                    if (data.from != null && c.FindState(data.from) == null || c.FindState(data.to ?? "") == null)
                    {
                        Debug.LogWarning("Animator controller '" + name + "': transition " + (data.from ?? "Any") + " -> " + data.to + " names an unknown state; ignored.");
                        continue;
                    }
                    foreach (var cond in data.conditions)
                        if (c.FindParameter(cond.parameter) == null)
                            Debug.LogWarning("Animator controller '" + name + "': condition on unknown parameter '" + cond.parameter + "' never holds.");
                    transitions.Add(data);
                }
                c._transitions = transitions.ToArray();
                return c;
            }
        }

        private static IEnumerable<JsonElement> Items(JsonElement obj, string key)
        {
            if (obj.ValueKind == JsonValueKind.Object && obj.TryGetProperty(key, out var list) && list.ValueKind == JsonValueKind.Array)
                return list.EnumerateArray().ToList();
            return new JsonElement[0];
        }

        private static string Str(JsonElement obj, string key)
        {
            return obj.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        private static bool Has(JsonElement obj, string key, out JsonElement value)
        {
            return obj.TryGetProperty(key, out value) && value.ValueKind != JsonValueKind.Null;
        }

        private static float Number(JsonElement v)
        {
            if (v.ValueKind == JsonValueKind.True) return 1f;
            if (v.ValueKind == JsonValueKind.False) return 0f;
            if (v.ValueKind == JsonValueKind.String) return float.Parse(v.GetString(), CultureInfo.InvariantCulture);
            return v.GetSingle();
        }

        private static ParameterData ReadParameter(string controller, JsonElement p)
        {
            var data = new ParameterData { name = Str(p, "name") };
            switch ((Str(p, "type") ?? "").ToLowerInvariant())
            {
                case "trigger": data.type = ParameterType.Trigger; break;
                case "bool": case "boolean": data.type = ParameterType.Bool; break;
                case "int": case "integer": data.type = ParameterType.Int; break;
                case "float": data.type = ParameterType.Float; break;
                default: throw new FormatException("Animator controller '" + controller + "': parameter '" + data.name + "' has an unknown type.");
            }
            if (Has(p, "default", out var d))
            {
                float value = Number(d);
                data.defaultFloat = value;
                data.defaultInt = (int)value;
                data.defaultBool = value != 0f;
            }
            return data;
        }

        private static StateData ReadState(string controller, JsonElement s)
        {
            var data = new StateData { name = Str(s, "name"), stateMachine = Str(s, "stateMachine"), tag = Str(s, "tag") };
            if (data.name == null) throw new FormatException("Animator controller '" + controller + "': a state has no name.");
            if (Has(s, "length", out var length)) data.length = Number(length);
            data.behaviours = Items(s, "behaviours").Select(b =>
            {
                var fields = b.TryGetProperty("fields", out var f) && f.ValueKind == JsonValueKind.Object
                    ? f.EnumerateObject().ToList() : new List<JsonProperty>();
                return new BehaviourData
                {
                    type = Str(b, "type"),
                    fieldNames = fields.Select(x => x.Name).ToArray(),
                    fieldJson = fields.Select(x => x.Value.GetRawText()).ToArray()
                };
            }).ToArray();
            return data;
        }

        private static TransitionData ReadTransition(JsonElement t)
        {
            var from = Str(t, "from");
            if (from == "Any" || from == "AnyState" || from == "Any State") from = null;
            var data = new TransitionData { from = from, to = Str(t, "to") };
            if (Has(t, "exitTime", out var exit)) { data.hasExitTime = true; data.exitTime = Number(exit); }
            if (Has(t, "canTransitionToSelf", out var self)) data.canTransitionToSelf = self.ValueKind == JsonValueKind.True;
            data.conditions = Items(t, "conditions").Select(c =>
            {
                var cond = new ConditionData { parameter = Str(c, "parameter"), mode = ConditionMode.If };
                var mode = Str(c, "mode");
                if (mode != null) cond.mode = (ConditionMode)Enum.Parse(typeof(ConditionMode), mode, true);
                if (Has(c, "threshold", out var threshold)) cond.threshold = Number(threshold);
                return cond;
            }).ToArray();
            return data;
        }
    }
}
