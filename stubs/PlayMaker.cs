// Stand-in for the PlayMaker FSM add-on (HutongGames.PlayMaker), which can't be had here: its FSM
// graphs are editor assets and are not rebuilt. An FSM holds its name and variables and keeps the
// events it was sent, in order, for the host to read.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour {
	public string FsmName;
	public FsmVariables FsmVariables = new FsmVariables();
	public List<string> events = new List<string>();

	public void SendEvent (string fsmEventName) {
		events.Add(fsmEventName);
	}

	/// <summary>A prefab line "PlayMakerFSM NAME a=1" names the FSM and starts its FsmInt a at 1.</summary>
	internal override void FromPrefab (string[] words) {
		FsmName = words[0];
		for (int i=1; i<words.Length; i++) {
			string[] pair = words[i].Split('=');
			FsmVariables.GetFsmInt(pair[0]).Value = int.Parse(pair[1]);
		}
	}
}

namespace HutongGames.PlayMaker {

	/// <summary>A variable is made on the first ask for its name, and the same one is given after.</summary>
	public class FsmVariables {
		public static FsmVariables GlobalVariables { get; } = new FsmVariables();
		Dictionary<string, object> variables = new Dictionary<string, object>();

		T Get<T> (string name) where T : new() {
			if (!variables.TryGetValue(name, out object variable)) {
				variable = variables[name] = new T();
			}
			return (T)variable;
		}

		public FsmBool GetFsmBool (string name) {
			return Get<FsmBool>(name);
		}

		public FsmString GetFsmString (string name) {
			return Get<FsmString>(name);
		}

		public FsmInt GetFsmInt (string name) {
			return Get<FsmInt>(name);
		}

		public FsmVector3 GetFsmVector3 (string name) {
			return Get<FsmVector3>(name);
		}
	}

	public class FsmBool {
		public bool Value;
	}

	public class FsmString {
		public string Value = string.Empty;
	}

	public class FsmInt {
		public int Value;
	}

	public class FsmVector3 {
		public Vector3 Value;
	}
}

// The scripts only name this namespace; a namespace is seen from another assembly through a type in it.
namespace HutongGames.PlayMaker.Actions {
	class Placeholder {
	}
}
