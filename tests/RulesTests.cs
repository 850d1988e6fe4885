/*
 * Tests game rules by opening the Game scene on small levels drawn as pictures, dragging wire with
 * commands, then checking the newest LevelManager's counts and ratings or the printed board.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	/// <summary>
	/// Takes the first scene object that has a LevelManager, so it reads whichever level Play.Game
	/// loaded last.
	/// </summary>
	static LevelManager Level() { return Player.SceneObjects.Select(g => g.GetComponent<LevelManager>()).First(l => l != null); }

	[Fact]
	public void RatingFollowsConnectedSheepForFewAndCostsAStarPerMissingSheepForMore()
	{
		Play.Start();
		Play.Game(Play.Level(0, 0, 0, "I..s"));
		Assert.Equal(0, Level().ConnectedSheepsRating());
		Play.Run("drag 0 0 1 0 2 0 3 0", "wait 0.2");
		Assert.Equal((1, 3), (Level().ConnectedSheeps(), Level().ConnectedSheepsRating()));
		Play.Game(Play.Level(0, 0, 0, "I..s", "s..s"));
		Play.Run("drag 0 1 1 1 2 1 3 1", "wait 0.2");
		Assert.Equal(1, Level().ConnectedSheepsRating());
		Play.Game(Play.Level(0, 0, 0, "I..s", "s..s", "ss.."));
		Play.Run("drag 0 2 1 2 2 2 3 2", "wait 0.2");
		Assert.Equal(0, Level().ConnectedSheepsRating());
		Level().ConnectAllSheeps();
		Assert.Equal((5, 3), (Level().ConnectedSheeps(), Level().ConnectedSheepsRating()));
	}

	[Fact]
	public void TwoLooseEndsMeetingBecomeOneLitWire()
	{
		Play.Start();
		Play.Game(Play.Level(0, 0, 0, "I....s"));
		Play.Run("drag 5 0 4 0 3 0", "wait 0.2", "drag 0 0 1 0 2 0", "wait 0.2");
		Assert.Equal("I━╸╶─s", Play.Board());
		// Dragging from one loose end to the other joins them into a single wire, so the whole run
		// and the sheep show lit.
		Play.Run("drag 2 0 3 0", "wait 0.2");
		Assert.Equal("I━━━━S", Play.Board());
	}
}
