/*
 * Sets up a round: it builds a jittered grid of spawn slots, spawns five insects of each of five
 * species with per-species role strings, and binds four random insects to gamepads One to Four.
 * CreateGame runs these steps in dependency order: the role fields must be set before insects copy
 * them, slots must exist before insects take them, and insects must exist before players are
 * drawn. The five role fields rotate once after each species and so end back at their CreateChain
 * values. CreateUnit relies on this to give a later spawn the same roles its species got at the
 * start, and it also uses the slots left over from the setup.
 */
using UnityEngine;
using System.Collections.Generic;

using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class Create_Chain : MonoBehaviour {

	/// <summary>
	/// One rotation moves x into y, z into x, o into z, w into o and the old y into w. Five
	/// rotations restore the starting values.
	/// </summary>
	private string type_y, type_x, type_w, type_z, type_o;
	/// <summary>
	/// Spawn slots; each spawned insect removes the slot it takes, so no two insects share one.
	/// </summary>
	private List<Vector3> positions;
	/// <summary>
	/// Insects from CreateInsects that SelectPlayers draws from.
	/// </summary>
	private List<GameObject> insects;

	void CreateChain() {
		type_y = "Type_A";
		type_x = "Type_B";
		type_z = "Type_C";
		type_o = "Type_D";
		type_w = "Type_E";
	}

	/// <summary>
	/// Makes 7 by 4 = 28 slots on the y=0 plane. The x centres run from -2.4 to 2.4 in steps of
	/// 0.8, jittered by up to 0.24. The z centres run from -1.7 to 1.3 in steps of 1, jittered by
	/// up to 0.3.
	/// </summary>
	void CreatePositions () {
		positions = new List<Vector3>();
		for (int i=0; i<7; i++) {
			for (int j=0; j<4; j++) {
				float r1 = Random.Range(-0.3f,0.3f);
				float r2 = Random.Range(-0.3f,0.3f);
				positions.Add(new Vector3((i + r1-3)*0.8f, 0, (j + r2-1.7f)*1f));
			}
		}
	}

	/// <summary>
	/// Spawns 25 insects, five each of Type_B, C, D, E and A in that order, leaving 3 of the 28
	/// slots free. Every insect's str_x is its own species. With the starting roles, Type_B insects
	/// get y=A, x=B, z=C, o=D, w=E; after one rotation, Type_C insects get y=B, x=C, z=D, o=E, w=A.
	/// </summary>
	void CreateInsects () {
		insects = new List<GameObject>();
		for (int i=0; i<5; i++) {
			GameObject obj = (GameObject)Instantiate(Resources.Load("Insect"));
			PlayMakerFSM[] fsms = obj.GetComponents<PlayMakerFSM>();
			for (int j=0; j<fsms.Length; j++) {
				// The tag, roles and slot are only set when the Insect resource has an FSM with
				// this name. The tag is what CreateUnit counts and what the species lookups
				// search.
				if (fsms[j].FsmName == "Listen_to_Collissions") {
					fsms[j].FsmVariables.GetFsmString("str_type").Value = "Type_B";
					obj.tag = "Type_B";
					fsms[j].FsmVariables.GetFsmString("str_y").Value = type_y;
					fsms[j].FsmVariables.GetFsmString("str_x").Value = type_x;
					fsms[j].FsmVariables.GetFsmString("str_o").Value = type_o;
					fsms[j].FsmVariables.GetFsmString("str_w").Value = type_w;
					fsms[j].FsmVariables.GetFsmString("str_z").Value = type_z;
					int ind = Random.Range(0,positions.Count);
					obj.transform.position = positions[ind];
					positions.RemoveAt(ind);
				}
			}
			insects.Add(obj);
		}
		// Rotate the roles so the next species gets its own set.
		string changer = type_y;
		type_y = type_x;
		type_x = type_z;
		type_z = type_o;
		type_o = type_w;
		type_w = changer;
		for (int i=0; i<5; i++) {
			GameObject obj = (GameObject)Instantiate(Resources.Load("Insect"));
			PlayMakerFSM[] fsms = obj.GetComponents<PlayMakerFSM>();
			for (int j=0; j<fsms.Length; j++) {
				if (fsms[j].FsmName == "Listen_to_Collissions") {
					fsms[j].FsmVariables.GetFsmString("str_type").Value = "Type_C";
					obj.tag = "Type_C";
					fsms[j].FsmVariables.GetFsmString("str_y").Value = type_y;
					fsms[j].FsmVariables.GetFsmString("str_x").Value = type_x;
					fsms[j].FsmVariables.GetFsmString("str_o").Value = type_o;
					fsms[j].FsmVariables.GetFsmString("str_w").Value = type_w;
					fsms[j].FsmVariables.GetFsmString("str_z").Value = type_z;
					int ind = Random.Range(0,positions.Count);
					obj.transform.position = positions[ind];
					positions.RemoveAt(ind);
				}
			}
			insects.Add(obj);
		}
		changer = type_y;
		type_y = type_x;
		type_x = type_z;
		type_z = type_o;
		type_o = type_w;
		type_w = changer;
		for (int i=0; i<5; i++) {
			GameObject obj = (GameObject)Instantiate(Resources.Load("Insect"));
			PlayMakerFSM[] fsms = obj.GetComponents<PlayMakerFSM>();
			for (int j=0; j<fsms.Length; j++) {
				if (fsms[j].FsmName == "Listen_to_Collissions") {
					fsms[j].FsmVariables.GetFsmString("str_type").Value = "Type_D";
					obj.tag = "Type_D";
					fsms[j].FsmVariables.GetFsmString("str_y").Value = type_y;
					fsms[j].FsmVariables.GetFsmString("str_x").Value = type_x;
					fsms[j].FsmVariables.GetFsmString("str_o").Value = type_o;
					fsms[j].FsmVariables.GetFsmString("str_w").Value = type_w;
					fsms[j].FsmVariables.GetFsmString("str_z").Value = type_z;
					int ind = Random.Range(0,positions.Count);
					obj.transform.position = positions[ind];
					positions.RemoveAt(ind);
				}
			}
			insects.Add(obj);
		}
		changer = type_y;
		type_y = type_x;
		type_x = type_z;
		type_z = type_o;
		type_o = type_w;
		type_w = changer;
		for (int i=0; i<5; i++) {
			GameObject obj = (GameObject)Instantiate(Resources.Load("Insect"));
			PlayMakerFSM[] fsms = obj.GetComponents<PlayMakerFSM>();
			for (int j=0; j<fsms.Length; j++) {
				if (fsms[j].FsmName == "Listen_to_Collissions") {
					fsms[j].FsmVariables.GetFsmString("str_type").Value = "Type_E";
					obj.tag = "Type_E";
					fsms[j].FsmVariables.GetFsmString("str_y").Value = type_y;
					fsms[j].FsmVariables.GetFsmString("str_x").Value = type_x;
					fsms[j].FsmVariables.GetFsmString("str_o").Value = type_o;
					fsms[j].FsmVariables.GetFsmString("str_w").Value = type_w;
					fsms[j].FsmVariables.GetFsmString("str_z").Value = type_z;
					int ind = Random.Range(0,positions.Count);
					obj.transform.position = positions[ind];
					positions.RemoveAt(ind);
				}
			}
			insects.Add(obj);
		}
		changer = type_y;
		type_y = type_x;
		type_x = type_z;
		type_z = type_o;
		type_o = type_w;
		type_w = changer;
		for (int i=0; i<5; i++) {
			GameObject obj = (GameObject)Instantiate(Resources.Load("Insect"));
			PlayMakerFSM[] fsms = obj.GetComponents<PlayMakerFSM>();
			for (int j=0; j<fsms.Length; j++) {
				if (fsms[j].FsmName == "Listen_to_Collissions") {
					fsms[j].FsmVariables.GetFsmString("str_type").Value = "Type_A";
					obj.tag = "Type_A";
					fsms[j].FsmVariables.GetFsmString("str_y").Value = type_y;
					fsms[j].FsmVariables.GetFsmString("str_x").Value = type_x;
					fsms[j].FsmVariables.GetFsmString("str_o").Value = type_o;
					fsms[j].FsmVariables.GetFsmString("str_w").Value = type_w;
					fsms[j].FsmVariables.GetFsmString("str_z").Value = type_z;
					int ind = Random.Range(0,positions.Count);
					obj.transform.position = positions[ind];
					positions.RemoveAt(ind);
				}
			}
			insects.Add(obj);
		}
		// This fifth rotation returns every role to its CreateChain value.
		changer = type_y;
		type_y = type_x;
		type_x = type_z;
		type_z = type_o;
		type_o = type_w;
		type_w = changer;
	}

	/// <summary>
	/// Draws four distinct insects, removing each from the list once drawn, and binds them to pads
	/// One to Four. Each gets the name P1 to P4 and str_player on its Gamepad_Controller FSM, plus
	/// the LideSpan and XInputController indices. XInputController reads the name to choose its
	/// pad. This needs at least four insects, and the list is set to null afterwards.
	/// </summary>
	void SelectPlayers () {
		int ind = Random.Range(0,insects.Count);
		GameObject obj = insects[ind];
		PlayMakerFSM[] fsms = obj.GetComponents<PlayMakerFSM>();
		for (int j=0; j<fsms.Length; j++) {
			if (fsms[j].FsmName == "Gamepad_Controller") {
				fsms[j].FsmVariables.GetFsmString("str_player").Value = "P1";
				obj.gameObject.name = "P1";
			}
		}
		obj.GetComponent<LideSpan>().index = XInputDotNetPure.PlayerIndex.One;
		obj.gameObject.GetComponent<XInputController>().playerIndex = XInputDotNetPure.PlayerIndex.One;
		insects.RemoveAt(ind);

		ind = Random.Range(0,insects.Count);
		obj = insects[ind];
		fsms = obj.GetComponents<PlayMakerFSM>();
		for (int j=0; j<fsms.Length; j++) {
			if (fsms[j].FsmName == "Gamepad_Controller") {
				fsms[j].FsmVariables.GetFsmString("str_player").Value = "P2";
				obj.gameObject.name = "P2";
			}
		}
		obj.GetComponent<LideSpan>().index = XInputDotNetPure.PlayerIndex.Two;
		obj.gameObject.GetComponent<XInputController>().playerIndex = XInputDotNetPure.PlayerIndex.Two;
		insects.RemoveAt(ind);
		
		ind = Random.Range(0,insects.Count);
		obj = insects[ind];
		fsms = obj.GetComponents<PlayMakerFSM>();
		for (int j=0; j<fsms.Length; j++) {
			if (fsms[j].FsmName == "Gamepad_Controller") {
				fsms[j].FsmVariables.GetFsmString("str_player").Value = "P3";
				obj.gameObject.name = "P3";
			}
		}
		obj.GetComponent<LideSpan>().index = XInputDotNetPure.PlayerIndex.Three;
		obj.gameObject.GetComponent<XInputController>().playerIndex = XInputDotNetPure.PlayerIndex.Three;
		insects.RemoveAt(ind);

		ind = Random.Range(0,insects.Count);
		obj = insects[ind];
		fsms = obj.GetComponents<PlayMakerFSM>();
		for (int j=0; j<fsms.Length; j++) {
			if (fsms[j].FsmName == "Gamepad_Controller") {
				fsms[j].FsmVariables.GetFsmString("str_player").Value = "P4";
				obj.gameObject.name = "P4";
			}
		}
		obj.GetComponent<LideSpan>().index = XInputDotNetPure.PlayerIndex.Four;
		obj.gameObject.GetComponent<XInputController>().playerIndex = XInputDotNetPure.PlayerIndex.Four;
		insects.RemoveAt(ind);

		insects = null;
	}

	public void Awake () {

	}

	public void Start () {

	}

	public void CreateGame() {
		CreateChain();
		CreatePositions();
		CreateInsects();
		SelectPlayers();
	}

	/// <summary>
	/// Spawns one insect, favouring rare species: each species' weight is the inverse of its share
	/// of the live population, normalized. With counts A=1, B=2, C=2, D=5, E=10, the inverses are
	/// 20, 10, 10, 4 and 2 out of 46, so A is drawn about 43% of the time and E about 4%.
	/// </summary>
	public void CreateUnit() {
		float countA = GameObject.FindGameObjectsWithTag("Type_A").Length;
		float countB = GameObject.FindGameObjectsWithTag("Type_B").Length;
		float countC = GameObject.FindGameObjectsWithTag("Type_C").Length;
		float countD = GameObject.FindGameObjectsWithTag("Type_D").Length;
		float countE = GameObject.FindGameObjectsWithTag("Type_E").Length;
		float total = countA + countB + countC + countD + countE;
		float shareA = countA/total;
		float shareB = countB/total;
		float shareC = countC/total;
		float shareD = countD/total;
		float shareE = countE/total;
		shareA = 1/shareA;
		shareB = 1/shareB;
		shareC = 1/shareC;
		shareD = 1/shareD;
		shareE = 1/shareE;
		total = shareA+shareB+shareC+shareD+shareE;
		// A species with no live insects has an infinite inverse, and with no insect left at all
		// every inverse is NaN: the species that died out share the whole draw.
		if (float.IsInfinity(total) || float.IsNaN(total)) {
			shareA = float.IsInfinity(shareA) || float.IsNaN(shareA) ? 1 : 0;
			shareB = float.IsInfinity(shareB) || float.IsNaN(shareB) ? 1 : 0;
			shareC = float.IsInfinity(shareC) || float.IsNaN(shareC) ? 1 : 0;
			shareD = float.IsInfinity(shareD) || float.IsNaN(shareD) ? 1 : 0;
			shareE = float.IsInfinity(shareE) || float.IsNaN(shareE) ? 1 : 0;
			total = shareA+shareB+shareC+shareD+shareE;
		}
		shareA /= total;
		shareB /= total;
		shareC /= total;
		shareD /= total;
		shareE /= total;
		float rand = Random.Range(0f,1f);
		int index = 0;
		string type = string.Empty;
		// index is the number of rotations that gives this species the roles it got in
		// CreateInsects: 0 for Type_B, spawned first, up to 4 for Type_A, spawned last.
		if (rand < shareA) {
			type = "Type_A";
			index = 4;
		} else if (rand < shareA+shareB) {
			type = "Type_B";
			index = 0;
		} else if (rand < shareA+shareB+shareC) {
			type = "Type_C";
			index = 1;
		} else if (rand < shareA+shareB+shareC+shareD) {
			type = "Type_D";
			index = 2;
		} else {
			type = "Type_E";
			index = 3;
		}
		for (int i=0; i<index; i++) {
			string changer = type_y;
			type_y = type_x;
			type_x = type_z;
			type_z = type_o;
			type_o = type_w;
			type_w = changer;
		}
		GameObject obj = (GameObject)Instantiate(Resources.Load("Insect"));
		PlayMakerFSM[] fsms = obj.GetComponents<PlayMakerFSM>();
		for (int j=0; j<fsms.Length; j++) {
			if (fsms[j].FsmName == "Listen_to_Collissions") {
				fsms[j].FsmVariables.GetFsmString("str_type").Value = type;
				obj.tag = type;
				fsms[j].FsmVariables.GetFsmString("str_y").Value = type_y;
				fsms[j].FsmVariables.GetFsmString("str_x").Value = type_x;
				fsms[j].FsmVariables.GetFsmString("str_o").Value = type_o;
				fsms[j].FsmVariables.GetFsmString("str_w").Value = type_w;
				fsms[j].FsmVariables.GetFsmString("str_z").Value = type_z;
				// Takes one of the slots CreateInsects left free; 3 remain after CreateGame, and
				// each call uses one.
				int ind = Random.Range(0,positions.Count);
				obj.transform.position = positions[ind];
				positions.RemoveAt(ind);
			}
		}
		// Rotating the remaining 5 - index times makes five rotations in total, so the fields are
		// back at their starting values for the next call.
		for (int i=index; i<5; i++) {
			string changer = type_y;
			type_y = type_x;
			type_x = type_z;
			type_z = type_o;
			type_o = type_w;
			type_w = changer;
		}


	}

}
