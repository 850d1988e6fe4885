/// <summary>
/// How many sheep are connected right now; Sheep keeps it up to date.
/// </summary>
public class ConnectedSheepCounter {
	public static int count = 0;
}
