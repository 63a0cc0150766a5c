// Stand-in for PlayMaker's finite state machine component: a small working state graph given by the
// host as scene data (states with an optional panel, named events between states), entered by
// events or directly. Written from the game's calls.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>One state of a PlayMakerFSM: its name and the panel shown while it is active.</summary>
	public class FsmState
	{
		public string Name { get; private set; }
		public GameObject Panel { get; set; }

		public FsmState(string name, GameObject panel)
		{
			Name = name;
			Panel = panel;
		}
	}
}

public class PlayMakerFSM : MonoBehaviour
{
	readonly List<FsmState> states = new List<FsmState>();
	readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
	// (from state, event) -> to state
	readonly Dictionary<(string, string), string> transitions = new Dictionary<(string, string), string>();

	string startState;
	string activeStateName;
	GameObject shownPanel;
	int transitionSerial;

	// ---- Scene data, given by the host ----

	public void AddState(string name, GameObject panel)
	{
		if (FindState(name) != null)
		{
			Debug.LogWarning("FSM: state " + name + " is already defined");
			return;
		}
		states.Add(new FsmState(name, panel));
	}

	public void AddGlobalTransition(string eventName, string toState)
	{
		globalTransitions[eventName] = toState;
	}

	public void AddTransition(string fromState, string eventName, string toState)
	{
		transitions[(fromState, eventName)] = toState;
	}

	/// <summary>The state entered at Start; defaults to the first added state.</summary>
	public string StartState
	{
		get { return startState ?? (states.Count > 0 ? states[0].Name : null); }
		set { startState = value; }
	}

	public string ActiveStateName
	{
		get { return activeStateName ?? string.Empty; }
	}

	// ---- Runtime ----

	void Start()
	{
		// A state entered before Start (an event or SetState from an earlier Start) is kept.
		if (activeStateName != null)
			return;
		string first = StartState;
		if (first == null)
			return;
		Enter(first, "start");
	}

	public void SendEvent(string eventName)
	{
		string target = null;
		if (activeStateName != null)
			transitions.TryGetValue((activeStateName, eventName), out target);
		if (target == null)
			globalTransitions.TryGetValue(eventName, out target);

		if (target == null)
		{
			Debug.Log("FSM: event " + eventName + " has no transition from " + ActiveStateName + "; ignored");
			return;
		}
		Enter(target, eventName);
	}

	public void SetState(string stateName)
	{
		Enter(stateName, "SetState");
	}

	void Enter(string stateName, string reason)
	{
		FsmState state = FindState(stateName);
		if (state == null)
		{
			Debug.LogWarning("FSM: no state named " + stateName + " (" + reason + ")");
			return;
		}
		if (activeStateName == stateName)
			return;

		string previous = ActiveStateName;
		int serial = ++transitionSerial;
		// Set first: a panel's OnEnable/OnDisable below may send another event.
		activeStateName = stateName;
		Debug.Log("FSM: " + (previous.Length > 0 ? previous : "(none)") + " -> " + stateName + " (" + reason + ")");

		GameObject panel = state.Panel;
		if (panel == shownPanel)
			return;

		GameObject old = shownPanel;
		shownPanel = panel;
		if (old != null)
			old.SetActive(false);
		if (serial != transitionSerial)
			return; // a nested transition has taken over the panels
		if (panel != null)
			panel.SetActive(true);
	}

	FsmState FindState(string name)
	{
		foreach (FsmState s in states)
			if (s.Name == name)
				return s;
		return null;
	}
}
