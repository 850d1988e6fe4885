/*
 * Covers how networks join and split, and how the hub, wifi and antivirus items are placed,
 * returned and moved. The items are pressed from the toolbar, moved to a cell and released. Show
 * adds the stock lines below the board rows. Lower-case item letters mean unconnected and capitals
 * connected.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
	[Fact]
	public void Job6_ASecondSheepOnANetworkIsRefusedAndTheDraggedWireRemoved()
	{
		Play.Start();
		Play.Game(Play.Level(0, 0, 0, "I..s", "....", "...s"));
		Play.Run("drag 0 2 1 2 2 2 3 2", "wait 0.2");
		// The first wire already lights the sheep at (3,2). Dragging the sheep at (3,0) onto that
		// network is refused, so the new wire is removed and only the first one stays.
		string output = Play.Run("drag 3 0 3 1 3 2", "wait 0.2");
		Assert.Contains("sound: remove wire", output);
		Assert.Equal("I━━S\n....\n...s", Play.Board());
	}

	[Fact]
	public void Job6_TwoNetworksThatBothReachAnInternetAreNotJoined()
	{
		Play.Start();
		Play.Game(Play.Level(0, 0, 0, "I...I", "....s"));
		// Each internet gets its own wire, ending at x=2 and x=3. Joining the two ends deletes
		// both wires, as the following drag shows.
		Play.Run("drag 0 1 1 1 2 1", "wait 0.2", "drag 4 1 3 1", "wait 0.2");
		Assert.Equal("I━╸╺I\n....s", Play.Board());
		Assert.Contains("sound: wire delete", Play.Run("drag 3 1 2 1", "wait 0.2"));
		Assert.Equal("I...I\n....s", Play.Board());
	}

	[Fact]
	public void Job6_ADoubleTapOnAWireRemovesItsWholeNetwork()
	{
		Play.Start();
		// A double tap on the middle cell (3,1) clears every cell of the network, not just the
		// tapped one.
		Play.Run("scene Game", "drag 0 1 1 1 2 1 3 1 4 1 5 1 5 0", "wait 0.2", "press 3 1", "release", "press 3 1", "release", "wait 0.2");
		Assert.Equal("......\n.s.#.s\n...#..\nI.....\n.....s", Play.Board());
	}

	[Fact]
	public void Job7_AHubDraggedOntoATileIsPlacedAndTheStockDropsUntilTheButtonHides()
	{
		Play.Start();
		// The hub follows the pointer to (2,2) and lands there when released. It shows as
		// lower-case h because it touches no network.
		Play.Run("scene Game", "press hub", "move 2 3", "move 2 2", "release", "wait 0.2");
		Assert.Contains("..h#..\nI.....", Play.Run("show"));
		Assert.Contains("hub 1", Play.Run("show"));
		// After the second hub is placed the stock is 0, and the toolbar then reads hidden instead
		// of a count.
		Play.Run("press hub", "move 2 0", "release", "wait 0.2");
		Assert.Contains("hub hidden", Play.Run("show"));
	}

	[Fact]
	public void Job7_ADropOffTheBoardOrOnAnObjectGivesTheItemBack()
	{
		Play.Start();
		// The first drop is off the 6 by 5 board and the second lands on the sheep at (1,3). Both
		// hubs return, so the stock still reads 2.
		Play.Run("scene Game", "press hub", "move 20 20", "release", "wait 0.2", "press hub", "move 1 3", "release", "wait 0.2");
		Assert.Equal("......\n.s.#.s\n...#..\nI.....\n.....s\nhub 2", string.Join("\n", Play.Run("show").Split('\n').Take(6)));
	}

	[Fact]
	public void Job7_AHubDroppedBesideAnInternetOrALooseEndIsJoinedToIt()
	{
		Play.Start();
		// A hub dropped beside the internet at (0,1) is joined at once and shows as capital H.
		Play.Run("scene Game", "press hub", "move 1 1", "release", "wait 0.2");
		Assert.Equal("......\n.s.#.s\n...#..\nIH....\n.....s", Play.Board());
		// The wire from that hub ends loose at (2,2). The second hub dropped at (2,3) joins that
		// end and also reaches the sheep at (1,3), which lights.
		Play.Run("drag 1 1 2 1 2 2", "wait 0.2", "press hub", "move 2 3", "release", "wait 0.2");
		Assert.Equal("......\n.SH#.s\n..┃#..\nIH┛...\n.....s", Play.Board());
	}

	[Fact]
	public void Job8_AHubBranchesOneInternetToTwoSheep()
	{
		Play.Start();
		// The hub at (2,1) gets wires to both sheep first. The internet is wired to it last, and
		// that single wire lights both sheep.
		Play.Run("scene Game", "press hub", "move 2 1", "release", "wait 0.2", "drag 2 1 2 2 2 3 1 3", "wait 0.2",
			"drag 2 1 3 1 4 1 5 1 5 0", "wait 0.2", "drag 0 1 1 1 2 1", "wait 0.2");
		Assert.Equal("......\n.S┓#.s\n..┃#..\nI━H━━┓\n.....S", Play.Board());
	}

	[Fact]
	public void Job9_ARouterWiredToTheInternetConnectsTheSheepInItsRangeOnly()
	{
		Play.Start();
		// The stock arguments of Play.Level here give one wifi. The wifi and antivirus tests pass
		// 1 in the second and third slots.
		Play.Game(Play.Level(0, 1, 0, "...s...", ".......", "I......", ".......", "......s"));
		// The router at (3,2), wired from the internet, lights the sheep at (3,4) but not the one
		// at (6,0).
		Play.Run("press wifi", "move 3 2", "release", "wait 0.2", "drag 0 2 1 2 2 2 3 2", "wait 0.2");
		Assert.Equal("...S...\n.......\nI━━W...\n.......\n......s", Play.Board());
	}

	[Fact]
	public void Job10_AVirusSheepCutsANetworkWithoutAntivirusAndJoinsThroughOne()
	{
		Play.Start();
		Play.Game(Play.Level(0, 0, 1, "I...v.", "......", "....s."));
		// Wiring the internet straight into the virus sheep at (4,2) is refused and the wire is
		// removed.
		Assert.Contains("sound: remove wire", Play.Run("drag 0 2 1 2 2 2 3 2 4 2", "wait 0.2"));
		Assert.Equal("I...v.\n......\n....s.", Play.Board());
		// With an antivirus at (2,2), the internet and the virus sheep are each wired to it. The
		// network holds, and it shows A and V.
		Play.Run("press antivirus", "move 2 2", "release", "wait 0.2", "drag 0 2 1 2 2 2", "wait 0.2", "drag 4 2 3 2 2 2", "wait 0.2");
		Assert.Equal("I━A━V.\n......\n....s.", Play.Board());
	}

	[Fact]
	public void Job11_ADoubleTapReturnsAHubAndALongHoldMovesARouter()
	{
		Play.Start();
		// The hub placed at (4,4) is taken back by a double tap, so the board is empty again and
		// the stock is back to 2.
		Play.Run("scene Game", "press hub", "move 4 4", "release", "wait 0.2", "press 4 4", "release", "press 4 4", "release", "wait 0.2");
		Assert.Contains("......\n.s.#.s\n...#..\nI.....\n.....s\nhub 2", Play.Run("show"));
		Play.Run("press wifi", "move 2 2", "release", "wait 0.2");
		// Holding the router for 2.2 seconds vibrates and lets it be dragged to (2,0). It shows
		// lower-case there because no wire reaches it.
		string held = Play.Run("press 2 2", "wait 2.2", "move 2 0", "release", "wait 0.2");
		Assert.Contains("vibrate", held);
		Assert.Equal("......\n.s.#.s\n...#..\nI.....\n..w..s", Play.Board());
	}
}
