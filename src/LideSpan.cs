using UnityEngine;

using HutongGames.PlayMaker;

/// <summary>
/// Per-insect countdown. Rumble grows as time runs out, and the insect is killed when the countdown
/// reaches zero.
/// </summary>
public class LideSpan : MonoBehaviour {

	public XInputDotNetPure.PlayerIndex index;
	public int amIalive;
	public float cronometer = 20f;

	void Start () {
	
	}
	
	void Update () {
		PlayMakerFSM[] fsms = gameObject.GetComponents<PlayMakerFSM>();
		// The alive flag is read from the second FSM on the object. The same FSM receives DIE.
		amIalive = fsms[1].FsmVariables.GetFsmInt("im_alive").Value;
		if (FsmVariables.GlobalVariables.GetFsmBool("bool_isGame").Value == true && amIalive == 1) {
			cronometer -= Time.deltaTime;
			if (cronometer <= 0f) {
				XInputDotNetPure.GamePad.SetVibration(index,0f,0f);
				fsms[1].FsmVariables.GetFsmInt("im_alive").Value = 0;
				fsms[1].SendEvent("DIE");
			} else {
				// The rumble strength is 1 - remaining/10, and none while more than 10 s are left:
				// 0.5 with 5 s left, and nearly 1 just before death.
				XInputDotNetPure.GamePad.SetVibration(index,0f,System.Math.Max(0f,1f-cronometer/10f));
			}
		} else {
			XInputDotNetPure.GamePad.SetVibration(index,0f,0f);
		}
	}

	/// <summary>
	/// With the countdown at 0, the next Update sends DIE if the insect is alive and a game is
	/// running.
	/// </summary>
	public void TurnRumble () {
		XInputDotNetPure.GamePad.SetVibration(index,0f,0f);
		cronometer = 0f;
	}

	public void ResetTimer() {
		cronometer = 20f;
	}
}
