/*
 * Checks level JSON parsing, the stock floor and the wall-avoiding path search on Map.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Row 0 of grid lists four codes for three columns. The fourth code is dropped, so (3,0) reads
	/// as None. The object has no avhublimit key.
	/// </summary>
	const string Level = "{\"data\": {\"id\": 7, \"name\": \"T\", \"gridcols\": 3, \"gridrows\": 2, \"wirelimit\": 9, "
		+ "\"hublimit\": 2, \"wifilimit\": 1, \"grid\": [[2, 3, 1, 1], [4, 0, 0]]}}";

	[Fact]
	public void ParsesSizesStockAndCellsDroppingThosePastTheColumns()
	{
		LevelData data = new LevelController().ParseLevelData(Level);
		Assert.Equal((3, 2, 7, "T"), (data.Width, data.Height, data.Id, data.Name));
		Assert.Equal((9, 2, 1, 0), (data.WireCount, data.HubCount, data.WifiCount, data.AntiVirusHubCount));
		Assert.Equal(MapElement.Internet, data.GetMapElement(0, 0));
		Assert.Equal(MapElement.Wall, data.GetMapElement(1, 0));
		Assert.Equal(MapElement.Sheep, data.GetMapElement(2, 0));
		Assert.Equal(MapElement.VirusSheep, data.GetMapElement(0, 1));
		Assert.Equal(MapElement.None, data.GetMapElement(3, 0));
		// Adding avhublimit sets the antivirus stock to 3. Without it the stock is 0.
		Assert.Equal(3, new LevelController().ParseLevelData(Level.Replace("\"grid\"", "\"avhublimit\": 3, \"grid\"")).AntiVirusHubCount);
		// Text that is not JSON makes ParseLevelData return null, not throw.
		Assert.Null(new LevelController().ParseLevelData("not json"));
	}

	[Fact]
	public void StocksNeverGoBelowZero()
	{
		LevelData data = new LevelData("x", 1, 1, 1, 1, 1, 1, 1);
		// Both stocks are clamped at zero: 1 minus 3 reads 0, and 1 minus 1 reads 0.
		data.HubCount -= 3;
		data.WifiCount -= 1;
		Assert.Equal(0, data.HubCount);
		Assert.Equal(0, data.WifiCount);
	}

	/// <summary>
	/// Builds a Map with initMap from the first row's width and the row count. A '#' becomes a wall
	/// and anything else an empty tile. done is called only after every cell is added.
	/// </summary>
	static Map MapOf(string[] rows)
	{
		Map map = new Map();
		map.initMap(rows[0].Length, rows.Length);
		for (int y = 0; y < rows.Length; y++)
			for (int x = 0; x < rows[0].Length; x++)
				map.addObjectAt(x, y, rows[y][x] == '#' ? TileControl.Type.Wall : TileControl.Type.None);
		map.done();
		return map;
	}

	[Fact]
	public void PathRoutesRoundWallsFromTheDestinationBack()
	{
		Map map = MapOf(new[] { "...", ".#.", "..." });
		// On a 3 by 3 grid with a wall in the middle, going from (1,0) to (1,2) takes five nodes
		// round a corner. The array starts at the destination and ends at the start.
		MapNode[] path = map.getPathAsArray(1, 0, 1, 2);
		Assert.Equal(5, path.Length);
		Assert.Equal((1, 2), (path[0].getX(), path[0].getY()));
		Assert.Equal((1, 0), (path[4].getX(), path[4].getY()));
		Assert.DoesNotContain(path, n => n.getX() == 1 && n.getY() == 1);
		// Each pair of neighbouring nodes differs by exactly one cell, with no diagonal steps and
		// no jumps.
		Assert.All(path.Zip(path.Skip(1)), p => Assert.Equal(1, System.Math.Abs(p.First.getX() - p.Second.getX()) + System.Math.Abs(p.First.getY() - p.Second.getY())));
	}

	[Fact]
	public void PathWalledOffGivesASingleNull()
	{
		Map map = MapOf(new[] { ".#.", ".#.", ".#." });
		// The wall column x=1 cuts off (2,0), and the result is one null element, not an empty
		// array.
		Assert.Equal(new MapNode[] { null }, map.getPathAsArray(0, 0, 2, 0));
	}
}
