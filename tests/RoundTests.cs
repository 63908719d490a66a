/*
 * Tests a round run by Create_Chain from the Bugs prefab: CreateGame's 25 insects and four
 * players, CreateUnit's single new insect, and Erase_Insects clearing the round. StartRound calls
 * CreateGame with no frame run, so no component has had Start yet.
 */
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class RoundTests : SceneTest {
	static Create_Chain StartRound () {
		GameObject bugs = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Bugs"));
		Create_Chain chain = bugs.GetComponent<Create_Chain>();
		chain.CreateGame();
		return chain;
	}

	[Fact]
	public void CreateGameMakesFiveOfEachSpeciesOnDistinctSlotsAndFourPlayers () {
		StartRound();
		GameObject[] insects = Insects();
		Assert.Equal(25, insects.Length);
		Assert.All(Species, s => Assert.Equal(5, GameObject.FindGameObjectsWithTag(s).Length));
		Assert.All(insects, o => Assert.Equal(o.tag, Chain(o).GetFsmString("str_x").Value));
		// Distinct positions mean no two of the 25 share a slot.
		Assert.Equal(25, insects.Select(o => o.transform.position).Distinct().Count());
		for (int i=0; i<4; i++) {
			// Player i+1 must be bound to pad i, for example P3 to PlayerIndex.Two, on both
			// LideSpan and XInputController.
			GameObject player = Assert.Single(insects, o => o.name == "P" + (i + 1));
			Assert.Equal(player.name, player.GetComponents<PlayMakerFSM>()[0].FsmVariables.GetFsmString("str_player").Value);
			Assert.Equal((PlayerIndex)i, player.GetComponent<LideSpan>().index);
			Assert.Equal((PlayerIndex)i, player.GetComponent<XInputController>().playerIndex);
		}
	}

	[Fact]
	public void CreateUnitGivesTheDrawnSpeciesItsOwnChainOnAFreeSlot () {
		Create_Chain chain = StartRound();
		GameObject[] round = Insects();
		// A species that has died out is drawn first.
		foreach (GameObject insect in GameObject.FindGameObjectsWithTag("Type_A")) {
			UnityEngine.Object.Destroy(insect);
		}
		// Destroy only marks objects. This frame removes every Type_A, so the first CreateUnit
		// finds that species gone.
		Engine.Frame(0.1f);
		for (int n=0; n<3; n++) {
			GameObject[] before = Insects();
			chain.CreateUnit();
			GameObject unit = Assert.Single(Insects().Except(before));
			if (n == 0) {
				Assert.Equal("Type_A", unit.tag);
			}
			Assert.Equal(unit.tag, Chain(unit).GetFsmString("str_type").Value);
			Assert.Equal(unit.tag, Chain(unit).GetFsmString("str_x").Value);
			// round was taken before the Type_A objects were destroyed, so a Type_A kin is still
			// held there with its chain.
			GameObject kin = round.First(o => o.tag == unit.tag);
			Assert.All(new[] { "str_y", "str_z", "str_o", "str_w" },
				role => Assert.Equal(Chain(kin).GetFsmString(role).Value, Chain(unit).GetFsmString(role).Value));
			// The slot must be free of every insect that existed before this call, including
			// earlier new units.
			Assert.DoesNotContain(unit.transform.position, before.Select(o => o.transform.position));
		}
	}

	[Fact]
	public void EraseInsectsLeavesNoInsectAndAFreshBugs () {
		// Renaming the first Bugs clone means Find below can only match the fresh one.
		StartRound().gameObject.name = "Old Bugs";
		new GameObject("Game").AddComponent<Erase_Insects>().EraseInsects();
		Engine.Frame(0.1f);
		Assert.Empty(Insects());
		Assert.NotNull(GameObject.Find("Bugs(Clone)").GetComponent<Create_Chain>());
	}
}
