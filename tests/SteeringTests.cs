/*
 * Tests TresIncognitas steering and the TellTheOthers and WarnTheOthers messages between insects
 * of one tag. Chain strings are set by hand on each insect's second FSM. The messages set
 * bool_know_ flags on nearby kin, and those flags change the direction returned.
 */
using UnityEngine;
using Xunit;

public class SteeringTests : SceneTest {
	static Vector3 Steer (GameObject me) {
		return me.GetComponent<ArtificialInteligence>().TresIncognitas(me.tag, me);
	}

	// What FriendOrFoe is not sure of is a coin flip, so a choice it is sure of is asked many times.
	static void AssertSteersAlways (Vector3 expected, GameObject me) {
		for (int i=0; i<16; i++) {
			AssertNear(expected, Steer(me));
		}
	}

	[Fact]
	public void FleesPredatorsAndChasesPreyThatKinToldOf () {
		IsGame(true);
		GameObject me = Insect("Type_B", new Vector3(1, 0, 0));
		Chain(me).GetFsmString("str_y").Value = "Type_A";
		Chain(me).GetFsmString("str_z").Value = "Type_C";
		Chain(me).GetFsmString("str_w").Value = "Type_E";
		GameObject kin = Insect("Type_B", new Vector3(1, 0, 1));
		Chain(kin).GetFsmString("str_z").Value = "Type_C";
		GameObject other = Insect("Type_A", new Vector3(2, 0, 0));
		// Me at (1,0,0) and a Type_A, its str_y, at (2,0,0): the steer points away, (-1,0,0).
		AssertSteersAlways(new Vector3(-1, 0, 0), me);

		other.tag = "Type_C";
		// Kin one unit off tells of Type_C, me's str_z, and me then steers toward it.
		kin.SendMessage("TellTheOthers", "Type_B", "Type_C");
		AssertSteersAlways(new Vector3(1, 0, 0), me);

		other.tag = "Type_E";
		// Once warned of its str_w, me steers away again.
		kin.SendMessage("WarnTheOthers", "Type_B", "Type_E");
		AssertSteersAlways(new Vector3(-1, 0, 0), me);

		other.transform.position = new Vector3(9, 0, 0);
		me.transform.position = new Vector3(3, 0, 4);
		// With other 7.2 units off at (9,0,0), the result is me's position (3,0,4) divided by its
		// length 5.
		AssertNear(new Vector3(0.6f, 0, 0.8f), Steer(me));

		IsGame(false);
		// Outside a game the steer is zero.
		AssertNear(new Vector3(), Steer(me));
	}

	[Fact]
	public void WarnTheOthersReachesKinWithinThreeUnitsUnlessThePredatorIsTheWarnersY () {
		GameObject warner = Insect("Type_B", new Vector3());
		Chain(warner).GetFsmString("str_y").Value = "Type_A";
		GameObject near = Insect("Type_B", new Vector3(2, 0, 0));
		GameObject far = Insect("Type_B", new Vector3(4, 0, 0));

		// A warning about the warner's own str_y reaches no one.
		warner.SendMessage("WarnTheOthers", "Type_B", "Type_A");
		Assert.False(Chain(near).GetFsmBool("bool_know_w").Value);

		warner.SendMessage("WarnTheOthers", "Type_B", "Type_E");
		// near, two units off, gets the flag. far, four units off, does not.
		Assert.True(Chain(near).GetFsmBool("bool_know_w").Value);
		Assert.False(Chain(far).GetFsmBool("bool_know_w").Value);
	}

	[Fact]
	public void TellTheOthersSetsTheFlagOfThePreysSlotOnKinWithinThreeUnits () {
		GameObject teller = Insect("Type_B", new Vector3());
		Chain(teller).GetFsmString("str_z").Value = "Type_C";
		Chain(teller).GetFsmString("str_o").Value = "Type_D";
		GameObject near = Insect("Type_B", new Vector3(2, 0, 0));
		GameObject far = Insect("Type_B", new Vector3(4, 0, 0));

		teller.SendMessage("TellTheOthers", "Type_B", "Type_C");
		Assert.True(Chain(near).GetFsmBool("bool_know_z").Value);
		Assert.False(Chain(near).GetFsmBool("bool_know_o").Value);
		Assert.False(Chain(far).GetFsmBool("bool_know_z").Value);

		// The z flag is cleared so the next message can be seen to set only bool_know_o, the flag
		// of the str_o slot it names.
		Chain(near).GetFsmBool("bool_know_z").Value = false;
		teller.SendMessage("TellTheOthers", "Type_B", "Type_D");
		Assert.True(Chain(near).GetFsmBool("bool_know_o").Value);
		Assert.False(Chain(near).GetFsmBool("bool_know_z").Value);
	}
}
