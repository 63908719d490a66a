// The start: plays the host's part (Unity and the prefabs' FSMs) once and prints what came back.
using System;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using XInputDotNetPure;

// The five tags that mark an insect. Insects gathers every GameObject carrying any of them, in
// this tag order, so only the tag decides what counts as an insect.
string[] species = { "Type_A", "Type_B", "Type_C", "Type_D", "Type_E" };
GameObject[] Insects () => species.SelectMany(GameObject.FindGameObjectsWithTag).ToArray();
// Index 1 is the second PlayMakerFSM, counted in the order the prefab lines added components. Its
// variables hold the insect's str_ chain strings and bool_know_ flags.
FsmVariables Chain (GameObject insect) => insect.GetComponents<PlayMakerFSM>()[1].FsmVariables;

// 1. The scene.
Erase_Insects eraser = new GameObject("Game").AddComponent<Erase_Insects>();
// Resources.Load reads Resources/Bugs.prefab beside the program. Instantiate makes "Bugs(Clone)"
// and calls Awake on each component as it is added; Start waits for the first Engine.Frame.
GameObject bugs = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Bugs"));
// FsmVariables makes bool_isGame false on its first ask, so it must be set true for the countdowns
// to run.
FsmVariables.GlobalVariables.GetFsmBool("bool_isGame").Value = true;
Console.WriteLine("1. scene: " + eraser.gameObject.name + ", " + bugs.name + ", bool_isGame " + FsmVariables.GlobalVariables.GetFsmBool("bool_isGame").Value);

// 2. Start a round.
bugs.GetComponent<Create_Chain>().CreateGame();
// These counts are read right after CreateGame, with no frame run yet. The tests expect five per
// tag.
Console.WriteLine("2. " + string.Join(", ", species.Select(s => s + ": " + GameObject.FindGameObjectsWithTag(s).Length)));
// P1 to P4 are expected on pads 0 to 3 in turn.
foreach (string player in new[] { "P1", "P2", "P3", "P4" }) {
	GameObject insect = GameObject.Find(player);
	Console.WriteLine("   " + player + " is " + insect.tag + ", pad " + insect.GetComponent<XInputController>().playerIndex);
}

// 3. Pad One: the left stick and A held for a second of frames.
GamePad.States[0].ThumbSticks.Left.X = 0.5f;
GamePad.States[0].ThumbSticks.Left.Y = -1f;
GamePad.States[0].Buttons.A = ButtonState.Pressed;
// The first frame runs Start once on every component, then Update on all. The later nine frames
// run Update only.
for (int i=0; i<10; i++) {
	Engine.Frame(0.1f);
}
GameObject p1 = GameObject.Find("P1");
PlayMakerFSM gamepad = p1.GetComponents<PlayMakerFSM>()[0];
Console.WriteLine("3. P1 v3_direction " + gamepad.FsmVariables.GetFsmVector3("v3_direction").Value + ", events " + string.Join(" ", gamepad.events));
Console.WriteLine("   P1 countdown " + p1.GetComponent<LideSpan>().cronometer + ", pad One rumble " + GamePad.Vibrations[0]);

// 4. One AI insect steers, then tells and warns its kin.
GameObject ai = Insects().First(o => o.name == "Insect(Clone)");
FsmVariables chain = Chain(ai);
// The species comes from str_type and the direction comes back as a Vector3. The tests expect
// length 1, or zero when bool_isGame is false.
Vector3 steering = ai.GetComponent<ArtificialInteligence>().TresIncognitas(chain.GetFsmString("str_type").Value, ai);
// SendMessage calls the method on every component of ai that has it, public or private. The tests
// expect kin within three units to get a bool_know_ flag.
ai.SendMessage("TellTheOthers", ai.tag, chain.GetFsmString("str_z").Value);
ai.SendMessage("WarnTheOthers", ai.tag, chain.GetFsmString("str_w").Value);
Console.WriteLine("4. " + ai.tag + " at " + ai.transform.position + " steers " + steering);
// The kin include ai itself.
foreach (GameObject kin in GameObject.FindGameObjectsWithTag(ai.tag)) {
	FsmVariables flags = Chain(kin);
	Console.WriteLine("   kin at " + kin.transform.position + ": know_w " + flags.GetFsmBool("bool_know_w").Value
		+ ", know_z " + flags.GetFsmBool("bool_know_z").Value + ", know_o " + flags.GetFsmBool("bool_know_o").Value);
}

// 5. Keep the body going.
ai.SendMessage("setVelocity", new Vector3(1, 0, 2));
Console.WriteLine("5. velocity " + ai.GetComponent<Rigidbody>().velocity);

// 6. P2's countdown ends.
GameObject p2 = GameObject.Find("P2");
// The tests expect this, after one frame, to set im_alive to 0, send "DIE" to the second FSM and
// stop the motors.
p2.GetComponent<LideSpan>().TurnRumble();
Engine.Frame(0.1f);
PlayMakerFSM collisions = p2.GetComponents<PlayMakerFSM>()[1];
Console.WriteLine("6. P2 im_alive " + collisions.FsmVariables.GetFsmInt("im_alive").Value + ", events " + string.Join(" ", collisions.events));

// 7. Spawn one insect.
GameObject[] before = Insects();
bugs.GetComponent<Create_Chain>().CreateUnit();
// Single throws unless CreateUnit made exactly one new tagged GameObject.
GameObject unit = Insects().Except(before).Single();
Console.WriteLine("7. new " + unit.tag + ": " + string.Join(", ", new[] { "str_y", "str_x", "str_z", "str_o", "str_w" }.Select(v => v + " " + Chain(unit).GetFsmString(v).Value)));

// 8. Clear the round.
eraser.EraseInsects();
// Destroy only marks objects. This frame removes them, and Find then gives the first "Bugs(Clone)"
// left in scene order.
Engine.Frame(0.1f);
Console.WriteLine("8. insects left " + Insects().Length + ", Bugs clone in the scene " + (GameObject.Find("Bugs(Clone)") != null));
