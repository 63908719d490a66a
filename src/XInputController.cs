/*
 * Reads one XInput gamepad each frame and feeds it into the object's first PlayMaker FSM. The
 * object's name alone, P1 to P4, decides which pad is read; an object with any other name reads
 * none. The left stick, with both axes negated, becomes the v3_direction vector on the ground
 * plane. A, B and Start become FSM events.
 */
using UnityEngine;
using XInputDotNetPure;

public class XInputController : MonoBehaviour {

	public PlayerIndex playerIndex;
	GamePadState state;
	GamePadState state2;
	GamePadState state3;
	GamePadState state4;
	GamePadState prevState;
	GamePadState prevState2;
	GamePadState prevState3;
	GamePadState prevState4;

	GameObject cubeObject;
	GameObject cubeObject2;
	GameObject cubeObject3;
	GameObject cubeObject4;

	float cubePostx;
	float cubePosty;

	float cubePostx2;
	float cubePosty2;
	
	float cubePostx3;
	float cubePosty3;
	
	float cubePostx4;
	float cubePosty4;


	/// <summary>
	/// Stores the object found under this object's own name in that player's field. GameObject.Find
	/// returns a single match, so if names repeat it may be a different object.
	/// </summary>
	void Start () {
		if (gameObject.name == "P1") {
			cubeObject = GameObject.Find("P1");
		}
		if (gameObject.name == "P2") {
			cubeObject2 = GameObject.Find("P2");
		}
		if (gameObject.name == "P3") {
			cubeObject3 = GameObject.Find("P3");
		}
		if (gameObject.name == "P4") {
			cubeObject4 = GameObject.Find("P4");
		}
	}
	
	void Update () {
		if (gameObject.name == "P1") {
			state = GamePad.GetState(PlayerIndex.One);
			// Both stick axes are negated: a stick at (0.5, -1) gives the direction (-0.5, 0, 1).
			cubePostx = (-(state.ThumbSticks.Left.X));
			cubePosty = (-(state.ThumbSticks.Left.Y));
			Vector3 myVector = new Vector3(cubePostx,0,cubePosty);
			PlayMakerFSM[] fsms = gameObject.GetComponents<PlayMakerFSM>();
			// Events fire on every frame a button is held, not only on the frame it goes down.
			if (state.Buttons.A == ButtonState.Pressed) {
				fsms[0].SendEvent("A");
			}
			if (state.Buttons.B == ButtonState.Pressed) {
				fsms[0].SendEvent("B");
			}
			if (state.Buttons.Start == ButtonState.Pressed) {
				fsms[0].SendEvent("START");
			}
			// The first PlayMakerFSM on the object must be the one that defines v3_direction and
			// handles these events.
			fsms[0].FsmVariables.GetFsmVector3("v3_direction").Value = myVector;
			prevState = state;

		}	
		
		if (gameObject.name == "P2") {
			state2 = GamePad.GetState(PlayerIndex.Two);
			cubePostx2 = (-(state2.ThumbSticks.Left.X));
			cubePosty2 = (-(state2.ThumbSticks.Left.Y));
			Vector3 myVector2 = new Vector3(cubePostx2,0,cubePosty2);
			PlayMakerFSM[] fsms = gameObject.GetComponents<PlayMakerFSM>();
			if (state2.Buttons.A == ButtonState.Pressed) {
				fsms[0].SendEvent("A");
			}
			if (state2.Buttons.B == ButtonState.Pressed) {
				fsms[0].SendEvent("B");
			}
			if (state2.Buttons.Start == ButtonState.Pressed) {
				fsms[0].SendEvent("START");
			}
			fsms[0].FsmVariables.GetFsmVector3("v3_direction").Value = myVector2;
			prevState2 = state2;
			
		}	

		if (gameObject.name == "P3") {
			state3 = GamePad.GetState(PlayerIndex.Three);
			cubePostx3 = (-(state3.ThumbSticks.Left.X));
			cubePosty3 = (-(state3.ThumbSticks.Left.Y));
			Vector3 myVector3 = new Vector3(cubePostx3,0,cubePosty3);
			PlayMakerFSM[] fsms = gameObject.GetComponents<PlayMakerFSM>();
			// Same as P1 and P2, except that each button event is also logged to the console.
			if (state3.Buttons.A == ButtonState.Pressed) {
				fsms[0].SendEvent("A");
				Debug.Log("A");
			}
			if (state3.Buttons.B == ButtonState.Pressed) {
				fsms[0].SendEvent("B");
				Debug.Log("B");
			}
			if (state3.Buttons.Start == ButtonState.Pressed) {
				fsms[0].SendEvent("START");
				Debug.Log("START");
			}
			fsms[0].FsmVariables.GetFsmVector3("v3_direction").Value = myVector3;
			prevState3 = state3;
			
		}	

		if (gameObject.name == "P4") {
			state4 = GamePad.GetState(PlayerIndex.Four);
			cubePostx4 = (-(state4.ThumbSticks.Left.X));
			cubePosty4 = (-(state4.ThumbSticks.Left.Y));
			Vector3 myVector4 = new Vector3(cubePostx4,0,cubePosty4);
			PlayMakerFSM[] fsms = gameObject.GetComponents<PlayMakerFSM>();
			if (state4.Buttons.A == ButtonState.Pressed) {
				fsms[0].SendEvent("A");
				Debug.Log("A");
			}
			if (state4.Buttons.B == ButtonState.Pressed) {
				fsms[0].SendEvent("B");
				Debug.Log("B");
			}
			if (state4.Buttons.Start == ButtonState.Pressed) {
				fsms[0].SendEvent("START");
				Debug.Log("START");
			}
			fsms[0].FsmVariables.GetFsmVector3("v3_direction").Value = myVector4;
			prevState4 = state4;
			
		}	
	}		
}
