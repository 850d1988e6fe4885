using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
	[Fact]
	public void Job4_TheShippedLevelShowsAsItsGridSaysWithTheToolbarStock()
	{
		Play.Start();
		Assert.StartsWith("......\n.s.#.s\n...#..\nI.....\n.....s\nhub 2\nwifi 1\nantivirus hidden\n", Play.Run("scene Game", "show"));
	}

	[Fact]
	public void Job5_WiresAreLaidLitToASheepCellByCellAndInOneMoveRoundAWall()
	{
		Play.Start();
		Play.Run("scene Game", "drag 0 1 1 1 2 1 3 1 4 1 5 1 5 0", "wait 0.2");
		// Nine cells along row y=1 turn down into (5,0), so the wire ends at that sheep with a
		// corner ┓ and lights it.
		Assert.Equal("......\n.s.#.s\n...#..\nI━━━━┓\n.....S", Play.Board());
		Play.Start();
		Play.Run("scene Game", "drag 0 1 1 1 2 1 4 3 5 3", "wait 0.2");
		// The drag jumps from (2,1) to (4,3), and the gap is filled by a route that goes round the
		// wall column at x=3.
		Assert.Equal("......\n.s.#┏S\n...#┃.\nI━━━┛.\n.....s", Play.Board());
		Play.Start();
		Play.Run("scene Game", "drag 0 1 0 0 1 0 2 0 3 0 4 0", "wait 0.2");
		Assert.Equal("......\n.s.#.s\n...#..\nI.....\n┗━━━━S", Play.Board());
	}

	[Fact]
	public void Job5_DraggingBackOverAWireUnpicksItFromTheLooseEnd()
	{
		Play.Start();
		// Going back from (4,1) to (2,1) takes off the cells at x=4 and x=3, leaving a loose end ╸
		// at x=2.
		Play.Run("scene Game", "drag 0 1 1 1 2 1 3 1 4 1", "wait 0.2", "drag 4 1 3 1 2 1", "wait 0.2");
		Assert.Equal("......\n.s.#.s\n...#..\nI━╸...\n.....s", Play.Board());
	}

	[Fact]
	public void Job5_ADragStopsAtAnInternetAndOneFromAnEmptyTileDrawsNothing()
	{
		Play.Start();
		Play.Game(Play.Level(0, 0, 0, "s.I..."));
		Play.Run("drag 0 0 1 0 2 0 3 0 4 0", "wait 0.2");
		Assert.Equal("S━I...", Play.Board());
		// The wire stops at I, and a drag that starts on the empty cell (3,0) leaves the board
		// unchanged.
		Play.Run("drag 3 0 4 0 5 0", "wait 0.2");
		Assert.Equal("S━I...", Play.Board());
	}
}
