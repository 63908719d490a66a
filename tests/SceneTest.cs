using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// The stand-ins' scene, global FSM variables and pads are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, with insects made from the Insect prefab.</summary>
public abstract class SceneTest {
	protected static readonly string[] Species = { "Type_A", "Type_B", "Type_C", "Type_D", "Type_E" };

	protected SceneTest () {
		Engine.Clear();
	}

	protected static void IsGame (bool value) {
		FsmVariables.GlobalVariables.GetFsmBool("bool_isGame").Value = value;
	}

	protected static GameObject Insect (string tag, Vector3 position) {
		GameObject insect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Insect"));
		insect.tag = tag;
		insect.transform.position = position;
		return insect;
	}

	protected static GameObject[] Insects () {
		return Species.SelectMany(GameObject.FindGameObjectsWithTag).ToArray();
	}

	/// <summary>The "Listen_to_Collissions" FSM's variables: the insect's species and chain.</summary>
	protected static FsmVariables Chain (GameObject insect) {
		return insect.GetComponents<PlayMakerFSM>()[1].FsmVariables;
	}

	protected static void AssertNear (Vector3 expected, Vector3 actual) {
		Assert.InRange(Vector3.Distance(expected, actual), 0f, 1e-5f);
	}
}
