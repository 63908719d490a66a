/*
 * Picks a steering direction for a computer-driven insect and spreads knowledge of other species
 * among nearby insects of one tag. TresIncognitas first copies the role strings and know flags
 * from the given object's Listen_to_Collissions FSM into the fields. FriendOrFoe then classifies
 * each nearby insect against those fields, so it only sees current roles when it runs inside
 * TresIncognitas. WarnTheOthers and TellTheOthers set know flags in the same FSM variables on kin
 * within 3 units, which changes what later TresIncognitas calls on those insects return.
 */
using UnityEngine;
using System.Collections.Generic;

using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class ArtificialInteligence : MonoBehaviour {

	public Vector3 direction;
	
	/// <summary>
	/// Role strings and know flags are reloaded from the FSM on each TresIncognitas call. Until the
	/// first call the strings are empty, so FriendOrFoe returns 0 for any non-empty species.
	/// </summary>
	private bool know_w, know_z, know_o;
	private string type_y = string.Empty, type_z = string.Empty, type_w = string.Empty, type_o = string.Empty;

	void Awake () {
		direction = new Vector3();
	}

	void Update () {

	}

	/// <summary>
	/// Returns 1 for the y species or a known w species, 2 for a known o or z species, 3 for a w, o
	/// or z species not yet known, and 0 for a species with no role. The y test comes first, so if
	/// y and w hold the same species the result is 1.
	/// </summary>
	int FriendOrFoe(string str_species) {
		int result = 0;
		if (type_y == str_species || type_w == str_species) {
			if (type_y == str_species || (type_w == str_species && know_w)) {
				result = 1;
			} else {
				result = 3;
			}
		} else if (type_o == str_species || type_z == str_species) {
			if ((type_o == str_species && know_o) || (type_z == str_species && know_z)) {
				result = 2;
			} else {
				result = 3;
			}
		} else {
			return result;
		}
		return result;
	}

	/// <summary>
	/// Returns a unit direction, or the zero vector while the global bool_isGame is false. One
	/// insect of another species within 3 units is drawn at random. The insect moves away from it
	/// for code 1, toward it for code 2, and either way at even odds for any other code.
	/// </summary>
	public Vector3 TresIncognitas (string str_species, GameObject me) {
		Vector3 v = new Vector3();
		if (FsmVariables.GlobalVariables.GetFsmBool("bool_isGame").Value) {
			List<float> distances = new List<float>();
			List<Vector3> positions = new List<Vector3>();
			List<int> friendOrFoe = new List<int>();
			float totalDistance = 0;
			Vector3 mypos = me.gameObject.transform.position;

			PlayMakerFSM[] fsms = me.GetComponents<PlayMakerFSM>();
			for (int i=0; i<fsms.Length; i++) {
				if (fsms[i].FsmName == "Listen_to_Collissions") {
					type_z = fsms[i].FsmVariables.GetFsmString("str_z").Value;
					type_w = fsms[i].FsmVariables.GetFsmString("str_w").Value;
					type_y = fsms[i].FsmVariables.GetFsmString("str_y").Value;
					type_o = fsms[i].FsmVariables.GetFsmString("str_o").Value;
					know_z = fsms[i].FsmVariables.GetFsmBool("bool_know_z").Value;
					know_w = fsms[i].FsmVariables.GetFsmBool("bool_know_w").Value;
					know_o = fsms[i].FsmVariables.GetFsmBool("bool_know_o").Value;
				}
			}

			// Each species block skips the insect's own species and keeps only insects closer than
			// 3 units. The distances, friendOrFoe and positions lists stay index-aligned, one entry
			// per candidate.
			GameObject[] others;
			if (str_species != "Type_A") {
				others = GameObject.FindGameObjectsWithTag("Type_A");
				for(int i=0; i<others.Length; i++) {
					float d = Vector3.Distance(mypos, others[i].transform.position);
					if (d < 3) {
						distances.Add(d);
						friendOrFoe.Add(FriendOrFoe("Type_A"));
						positions.Add(others[i].transform.position);
						totalDistance += d;
					}
				}
			}
			if (str_species != "Type_B") {
				others = GameObject.FindGameObjectsWithTag("Type_B");
				for(int i=0; i<others.Length; i++) {
					float d = Vector3.Distance(mypos, others[i].transform.position);
					if (d < 3) {
						distances.Add(d);
						friendOrFoe.Add(FriendOrFoe("Type_B"));
						positions.Add(others[i].transform.position);
						totalDistance += d;
					}
				}
			}
			if (str_species != "Type_C") {
				others = GameObject.FindGameObjectsWithTag("Type_C");
				for(int i=0; i<others.Length; i++) {
					float d = Vector3.Distance(mypos, others[i].transform.position);
					if (d < 3) {
						distances.Add(d);
						friendOrFoe.Add(FriendOrFoe("Type_C"));
						positions.Add(others[i].transform.position);
						totalDistance += d;
					}
				}
			}
			if (str_species != "Type_D") {
				others = GameObject.FindGameObjectsWithTag("Type_D");
				for(int i=0; i<others.Length; i++) {
					float d = Vector3.Distance(mypos, others[i].transform.position);
					if (d < 3) {
						distances.Add(d);
						friendOrFoe.Add(FriendOrFoe("Type_D"));
						positions.Add(others[i].transform.position);
						totalDistance += d;
					}
				}
			}
			if (str_species != "Type_E") {
				others = GameObject.FindGameObjectsWithTag("Type_E");
				for(int i=0; i<others.Length; i++) {
					float d = Vector3.Distance(mypos, others[i].transform.position);
					if (d < 3) {
						distances.Add(d);
						friendOrFoe.Add(FriendOrFoe("Type_E"));
						positions.Add(others[i].transform.position);
						totalDistance += d;
					}
				}
			}
			// Each weight is that candidate's share of the summed distance, so farther insects are
			// more likely drawn: at distances 1 and 2 the weights are 1/3 and 2/3.
			List<float> weigthedDistances = new List<float>();
			for (int i=0; i<positions.Count; i++) {
				weigthedDistances.Add(distances[i]/totalDistance);
			}
			float result = Random.Range(0f,1f);
			float cumulativeShare = 0;
			// Roulette pick: with a draw of 0.5 and weights 1/3 and 2/3, the first candidate
			// (cumulative 0.333) is passed and the second (cumulative 1.0) is taken.
			for(int i=0; i<positions.Count; i++) {
				if (result < (cumulativeShare+weigthedDistances[i])) {
					Vector3 interestOn = positions[i];
					if (friendOrFoe[i] == 1) {
						v = (mypos-interestOn);
					} else if (friendOrFoe[i] == 2) {
						v = (interestOn-mypos);
					} else {
						// Codes 0 and 3 both land here.
						float r = Random.Range(0f,1f);
						if (r<0.5) {
							v = (mypos-interestOn);
						} else {
							v = (interestOn-mypos);
						}
					}
					v.Normalize();
					break;
				}
				cumulativeShare += weigthedDistances[i];
			}
			// With no candidate in range, the result is the normalized position itself, pointing
			// away from the world origin. An insect exactly at the origin gets the zero vector.
			if (positions.Count <= 0) {
				v = new Vector3()-mypos;
				v.Normalize();
				v *= -1;
			}
		}
		return v;
	}

	/// <summary>
	/// Does nothing when the predator is this insect's own y role. Otherwise it sets bool_know_w on
	/// every kin-tagged object within 3 units, including this one if it carries that tag.
	/// </summary>
	void WarnTheOthers (string kin, string predator) {
		PlayMakerFSM[] fsms = GetComponents<PlayMakerFSM>();
		for (int i=0; i<fsms.Length; i++) {
			if (fsms[i].FsmName == "Listen_to_Collissions") {
				string str_y = fsms[i].FsmVariables.GetFsmString("str_y").Value;
				if (str_y == predator) {
					return;
				}
			}
		}

		GameObject[] others = GameObject.FindGameObjectsWithTag(kin);
		Vector3 mypos = gameObject.transform.position;
		for(int i=0; i<others.Length; i++) {
			PlayMakerFSM[] fsm = others[i].GetComponents<PlayMakerFSM>();
			float d = Vector3.Distance(mypos, others[i].transform.position);
			if (d < 3) {
				for (int f=0; f<fsm.Length; f++) {
					if (fsm[f].FsmName == "Listen_to_Collissions") {
						fsm[f].FsmVariables.GetFsmBool("bool_know_w").Value = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Checks whether the prey is this insect's z role, its o role or both. It then sets the
	/// matching know flags on every kin-tagged object within 3 units; a prey that matches neither
	/// changes nothing.
	/// </summary>
	void TellTheOthers (string kin, string prey) {
		bool preyIsZ = false;
		bool preyIsO = false;
		PlayMakerFSM[] fsms = GetComponents<PlayMakerFSM>();
		for (int i=0; i<fsms.Length; i++) {
			if (fsms[i].FsmName == "Listen_to_Collissions") {
				string str_z = fsms[i].FsmVariables.GetFsmString("str_z").Value;
				string str_o = fsms[i].FsmVariables.GetFsmString("str_o").Value;
				if (str_z == prey) {
					preyIsZ = true;
				}
				if (str_o == prey) {
					preyIsO = true;
				}
			}
		}

		GameObject[] others = GameObject.FindGameObjectsWithTag(kin);
		Vector3 mypos = gameObject.transform.position;
		for(int i=0; i<others.Length; i++) {
			PlayMakerFSM[] fsm = others[i].GetComponents<PlayMakerFSM>();
			float d = Vector3.Distance(mypos, others[i].transform.position);
			if (d < 3) {
				for (int f=0; f<fsm.Length; f++) {
					if (fsm[f].FsmName == "Listen_to_Collissions") {
						if (preyIsZ) {
						fsm[f].FsmVariables.GetFsmBool("bool_know_z").Value = true;
						}
						if (preyIsO) {
							fsm[f].FsmVariables.GetFsmBool("bool_know_o").Value = true;
						}
					}
				}
			}
		}
	}
}
