/// <summary>
/// Kinds of placeable item a player can have selected.
/// </summary>
public enum ITEM_SELECTED {
    WIRE, HUB, WIFI, ANTIVIRUS, SUPER_WIFI
}
