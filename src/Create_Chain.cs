using UnityEngine;
using System.Collections.Generic;

using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

/// <summary>
/// Builds a round: five species of five insects each, placed on a jittered grid, with four of them
/// given to gamepads.
/// </summary>
public class Create_Chain : MonoBehaviour {

	private string type_y, type_x, type_w, type_z, type_o;
	private List<Vector3> positions;
	private List<GameObject> insects;

	/// <summary>
	/// Base role order. Each species block in CreateInsects receives this order rotated one step
	/// further than the block before.
	/// </summary>
	void CreateChain() {
		type_y = "Type_A";
		type_x = "Type_B";
		type_z = "Type_C";
		type_o = "Type_D";
		type_w = "Type_E";
	}

	/// <summary>
	/// Builds 7 x 4 = 28 slots spaced 0.8 apart in x and 1 apart in z, each jittered by up to ±0.3.
	/// The 25 insects use 25 slots, which leaves 3 for CreateUnit.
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

	void CreateInsects () {
		insects = new List<GameObject>();
		for (int i=0; i<5; i++) {
			GameObject obj = (GameObject)Instantiate(Resources.Load("Insect"));
			PlayMakerFSM[] fsms = obj.GetComponents<PlayMakerFSM>();
			for (int j=0; j<fsms.Length; j++) {
				if (fsms[j].FsmName == "Listen_to_Collissions") {
					fsms[j].FsmVariables.GetFsmString("str_type").Value = "Type_B";
					obj.tag = "Type_B";
					fsms[j].FsmVariables.GetFsmString("str_y").Value = type_y;
					fsms[j].FsmVariables.GetFsmString("str_x").Value = type_x;
					fsms[j].FsmVariables.GetFsmString("str_o").Value = type_o;
					fsms[j].FsmVariables.GetFsmString("str_w").Value = type_w;
					fsms[j].FsmVariables.GetFsmString("str_z").Value = type_z;
					// Removing the used slot keeps two insects from sharing a spot.
					int ind = Random.Range(0,positions.Count);
					obj.transform.position = positions[ind];
					positions.RemoveAt(ind);
				}
			}
			insects.Add(obj);
		}
		// Rotates the roles one step: y takes x, x takes z, z takes o, o takes w, and w takes the
		// old y. Five rotations return to the base order, so the order is the base again after the
		// last block.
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
		changer = type_y;
		type_y = type_x;
		type_x = type_z;
		type_z = type_o;
		type_o = type_w;
		type_w = changer;
	}

	/// <summary>
	/// Picks four distinct insects, since each pick is removed before the next. This needs at least
	/// four insects. The names P1 to P4 are what XInputController matches on. The list is nulled at
	/// the end, so calling this a second time throws.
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

	/// <summary>
	/// The order matters: roles and slots must exist before insects are spawned, and insects must
	/// exist before players are picked.
	/// </summary>
	public void CreateGame() {
		CreateChain();
		CreatePositions();
		CreateInsects();
		SelectPlayers();
	}

	/// <summary>
	/// Chooses a species with probability inversely proportional to its live count. For example,
	/// counts 1,2,2,2,2 give inverses 9,4.5,4.5,4.5,4.5, which normalize to 1/3 for Type_A and 1/6
	/// for each of the others.
	/// </summary>
	public void CreateUnit() {
		float aa = GameObject.FindGameObjectsWithTag("Type_A").Length;
		float ee = GameObject.FindGameObjectsWithTag("Type_B").Length;
		float ii = GameObject.FindGameObjectsWithTag("Type_C").Length;
		float oo = GameObject.FindGameObjectsWithTag("Type_D").Length;
		float uu = GameObject.FindGameObjectsWithTag("Type_E").Length;
		float total = aa + ee + ii + oo + uu;
		float fa = aa/total;
		float fe = ee/total;
		float fi = ii/total;
		float fo = oo/total;
		float fu = uu/total;
		fa = 1/fa;
		fe = 1/fe;
		fi = 1/fi;
		fo = 1/fo;
		fu = 1/fu;
		total = fa+fe+fi+fo+fu;
		// A species with no live insects has an infinite inverse, and with no insect left at all
		// every inverse is NaN: the species that died out share the whole draw.
		if (float.IsInfinity(total) || float.IsNaN(total)) {
			fa = float.IsInfinity(fa) || float.IsNaN(fa) ? 1 : 0;
			fe = float.IsInfinity(fe) || float.IsNaN(fe) ? 1 : 0;
			fi = float.IsInfinity(fi) || float.IsNaN(fi) ? 1 : 0;
			fo = float.IsInfinity(fo) || float.IsNaN(fo) ? 1 : 0;
			fu = float.IsInfinity(fu) || float.IsNaN(fu) ? 1 : 0;
			total = fa+fe+fi+fo+fu;
		}
		fa /= total;
		fe /= total;
		fi /= total;
		fo /= total;
		fu /= total;
		float rand = Random.Range(0f,1f);
		int index = 0;
		string type = string.Empty;
		if (rand < fa) {
			type = "Type_A";
			index = 4;
		} else if (rand < fa+fe) {
			type = "Type_B";
			index = 0;
		} else if (rand < fa+fe+fi) {
			type = "Type_C";
			index = 1;
		} else if (rand < fa+fe+fi+fo) {
			type = "Type_D";
			index = 2;
		} else {
			type = "Type_E";
			index = 3;
		}
		// Rotates the base roles index times to produce the chosen species' chain.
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
				// Takes one of the slots CreatePositions left over. Only 3 remain after
				// CreateGame.
				int ind = Random.Range(0,positions.Count);
				obj.transform.position = positions[ind];
				positions.RemoveAt(ind);
			}
		}
		// Completes five rotations in total so the fields are back at the base order for the next
		// call.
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
