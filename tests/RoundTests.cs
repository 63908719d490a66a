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
		Assert.Equal(25, insects.Select(o => o.transform.position.ToString()).Distinct().Count());
		for (int i=0; i<4; i++) {
			GameObject player = Assert.Single(insects, o => o.name == "P" + (i + 1));
			Assert.Equal(player.name, player.GetComponents<PlayMakerFSM>()[0].FsmVariables.GetFsmString("str_player").Value);
			Assert.Equal((PlayerIndex)i, player.GetComponent<LideSpan>().index);
			Assert.Equal((PlayerIndex)i, player.GetComponent<XInputController>().playerIndex);
		}
	}

	[Fact]
	public void EraseInsectsLeavesNoInsectAndAFreshBugs () {
		StartRound().gameObject.name = "Old Bugs";
		new GameObject("Game").AddComponent<Erase_Insects>().EraseInsects();
		Engine.Frame(0.1f);
		Assert.Empty(Insects());
		Assert.NotNull(GameObject.Find("Bugs(Clone)").GetComponent<Create_Chain>());
	}
}
