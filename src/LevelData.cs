/*
 * Holds one parsed level: a Width×Height grid of MapElement cells, fixed item limits, and live
 * counters of the items still available. The counters start equal to their limits, and their
 * setters clamp negatives to zero, so spending past the last item leaves a counter at 0.
 */
using SimpleJSON;
using UnityEngine;

public class LevelData{
	/// <summary>
	/// Indexed as map[x][y]: the outer array has Width columns, each of Height cells.
	/// </summary>
	private MapElement[][] map;

	private int wireCount;//how many wires we have spare
	public readonly int Id;
	public readonly string Name;
	public readonly int WireLimit;

	private int wifiCount;
	private int superWifiCount;
	private int hubCount;
	private int antiVirusHubCount;

	public readonly int HubLimit;
	public readonly int AntivirusHubLimit;
	public readonly int WifiLimit;
	public readonly int Width;
	public readonly int Height;

	public LevelData(string name,
	                 int w,
	                 int h,
	                 int id,
	                 int wires,
	                 int hubs,
	                 int wifis,
	                 int antivirus){

		Width = w;
		Height = h;
		map = new MapElement[Width][];
		for(int i = 0; i < map.Length; i++){
			map[i] = new MapElement[Height];
		}

		Name = name;
		Id = id;
		WireLimit = wireCount = wires;
		WifiLimit = wifiCount = wifis;
		HubLimit = hubCount = hubs;
		AntivirusHubLimit = antiVirusHubCount = antivirus;
		// Super WiFi has no limit parameter, so its counter starts at zero here.
		SuperWifiCount = 0;
	}


	public int WireCount{
		get { return wireCount; }
		set { wireCount = value < 0 ? 0:value; }
	}
	public int WifiCount{
		get { return wifiCount; }
		set { wifiCount = value < 0 ? 0:value; }
	}
	public int SuperWifiCount{
		get { return superWifiCount; }
		set { superWifiCount = value < 0 ? 0:value; }
	}
	public int HubCount{
		get { return hubCount; }
		set { hubCount = value < 0 ? 0:value; }
	}
	public int AntiVirusHubCount{
		get { return antiVirusHubCount; }
		set { antiVirusHubCount = value < 0 ? 0:value; }
	}

	/// <summary>
	/// Coordinates outside the grid are ignored here and read back as None in GetMapElement, so
	/// callers can probe neighbouring cells without their own bounds checks.
	/// </summary>
	public void SetMapElement(int x, int y, MapElement type){
		if(x < 0 || x >= Width
		   || y < 0 || y >= Height){
			return;
		}
		map[x][y] = type;
	}

	public MapElement GetMapElement(int x, int y){
		if(x < 0 || x >= Width
		   || y < 0 || y >= Height){
			return MapElement.None;
		}

		return map[x][y];
	}
}
