/*
 * Tests a single Insect prefab object: its countdown against the global bool_isGame, pad input
 * only under the name P1, and setVelocity. Each test starts from the empty scene SceneTest's
 * constructor leaves, and frames are run by hand.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class InsectTests : SceneTest {
	[Fact]
	public void CountdownRumblesAndKillsOnlyDuringAGame () {
		GameObject insect = Insect("Type_A", new Vector3());
		LideSpan life = insect.GetComponent<LideSpan>();
		PlayMakerFSM collisions = insect.GetComponents<PlayMakerFSM>()[1];
		IsGame(false);
		Engine.Frame(1f);
		// With bool_isGame false, a one-second frame leaves cronometer at 20.
		Assert.Equal(20f, life.cronometer);

		IsGame(true);
		Engine.Frame(15f);
		// A 15-second frame takes 20 down to 5, and pad One's motors then read (0, 0.5).
		Assert.Equal(5f, life.cronometer);
		Assert.Equal((0f, 0.5f), GamePad.Vibrations[0]);

		life.TurnRumble();
		Engine.Frame(0.1f);
		Assert.Equal(0, collisions.FsmVariables.GetFsmInt("im_alive").Value);
		Assert.Equal(new[] { "DIE" }, collisions.events);
		Assert.Equal((0f, 0f), GamePad.Vibrations[0]);

		life.ResetTimer();
		Engine.Frame(1f);
		Assert.Equal(20f, life.cronometer);
	}

	[Fact]
	public void OnlyAnInsectNamedP1ReadsPadOne () {
		// Pad states are static and outlive a test, so pad One is reset first.
		GamePad.States[0] = new GamePadState();
		GamePad.States[0].ThumbSticks.Left.X = 0.5f;
		GamePad.States[0].ThumbSticks.Left.Y = -1f;
		GamePad.States[0].Buttons.A = ButtonState.Pressed;
		GameObject insect = Insect("Type_A", new Vector3());
		PlayMakerFSM gamepad = insect.GetComponents<PlayMakerFSM>()[0];
		FsmVector3 direction = gamepad.FsmVariables.GetFsmVector3("v3_direction");

		Engine.Frame(0.1f);
		AssertNear(new Vector3(), direction.Value);
		Assert.Empty(gamepad.events);

		insect.name = "P1";
		// Renaming alone switches pad reading on: stick (0.5, -1) becomes direction (-0.5, 0, 1).
		Engine.Frame(0.1f);
		AssertNear(new Vector3(-0.5f, 0, 1), direction.Value);
		Assert.Equal(new[] { "A" }, gamepad.events);
	}

	[Fact]
	public void SetVelocitySetsTheRigidbodysVelocity () {
		GameObject insect = Insect("Type_A", new Vector3());
		insect.SendMessage("setVelocity", new Vector3(1, 0, 2));
		AssertNear(new Vector3(1, 0, 2), insect.GetComponent<Rigidbody>().velocity);
	}
}
