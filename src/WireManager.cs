/*
 * Keeps a dictionary from grid cell to pooled Wire component and edits it as the player drags
 * wires across the map. add is the entry point for each drag step. On an empty cell it either
 * creates a two-cell starter through createWireStart or extends the previous wire, with
 * resolveWire reshaping that wire. On an occupied cell it merges the two wires, tears down both
 * networks through conInternet, conSheep or conWifi, or undoes the step through removeWireAt. Each
 * placement or removal keeps wireMap, the Map cell flags (addObjectAt and clearAt) and the setWire
 * link on any Sheep, Hub or Wifi in that cell in step, and structural changes end with both
 * connection resets, then addAllConnections, then checkForObjectConnections(true). The
 * isConnectedTo methods each walk a single con0 or con1 chain until the first cell that holds an
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/**
 * WireManager class manages all unity entities that are wires: it places,
 * connects, removes and traces them on the game map.
 */
public class WireManager : MonoBehaviour
{
	/** ObjectPool for the wire prefab */
	public ObjectPool wirePool;
	/** Static reference to Unity enitity */
	public static WireManager wireManager;
	/** Reference to the Unity Map */
	public Map gameMap;
	/** Size of each square pixel in the Map */
	public float squareSize = 5.12f;
	/** Depth of wires to be placed (static always) */
	public float wireDepth;
	
    /// <summary>
    /// Drag sound: add starts it when a new cell is filled while mouse button 0 is held, and stops
    /// it when a drag step merges two wires, triggers a network teardown, or is undone on a cell
    /// with no object.
    /// </summary>
    public AudioSource wireDragSource;
    /// <summary>
    /// Played through the AudioManager singleton when a drag step deletes wires: after a
    /// conInternet, conSheep or conWifi teardown, or when an undo happens on a cell that holds no
    /// object.
    /// </summary>
    public AudioClip wireDelete;

	/** Unity reference manager for objects */
	private GameObjectManager objectManager;
	/** Unity reference manger for game parent object */
	public Transform parentMap;
	/** Unity reference manger for levels */
	public LevelManager levelManager;

	/** Game map of all the gmae wires */
	private Dictionary<Vector2, Wire> wireMap;
	
	// Awake (initial)
	void Awake()
	{
		// Set the static wire manager object
		wireManager = this;
	}
	
	// Start (initial)
	void Start()
	{
		// Create the wire map
		wireMap = new Dictionary<Vector2, Wire>();
		// objectManager is read from GameObjectManager's static in Start, after Unity has run the
		// Awake calls. wireMap is also only created here, so add, the lookups and the clear
		// methods all need Start to have run first, or they hit a null dictionary.
		objectManager = GameObjectManager.objectManager;
	}

	/// <summary>
	/// Returns true after deleting both networks when the wire the drag came from (connection) and
	/// the wire already in the target cell (connectionWire) each reach an Internet object. This
	/// keeps two internet-fed networks from being joined. When it returns false, nothing has been
	/// changed.
	/// </summary>
	bool conInternet (Wire connection, Wire connectionWire, Vector2 position, Vector2 pos0)
	{
		bool internetCheck1 = false, internetCheck2 = false;
		
		// With true, isConnectedToInternet follows con0 links. The fallback call with false
		// follows con1, so a wire counts if either of its two chains ends at an Internet.
		internetCheck1 = isConnectedToInternet (connection, true);
		internetCheck2 = isConnectedToInternet (connectionWire, true);
		
		if (!internetCheck1) {
			// This goes through the static wireManager rather than this; with a single WireManager
			// in the scene both refer to the same instance.
			internetCheck1 = wireManager.isConnectedToInternet (connection, false);
		}
		
		if (!internetCheck2) {
			internetCheck2 = wireManager.isConnectedToInternet (connectionWire, false);
		}
		
		// Both whole networks are removed, and then the two cells of this drag step are also
		// cleared in the Map.
		if (internetCheck1 && internetCheck2) {
			
			removeAllConnectedWires (connection, true);
			removeAllConnectedWires (connectionWire, true);
			
			gameMap.clearAt ((int)position.x, (int)position.y);
			gameMap.clearAt ((int)pos0.x, (int)pos0.y);
			
			// Rebuild after the removal: object connection state is reset, every remaining wire's
			// links are reset, addAllConnections re-binds the wires that sit on objects, and
			// checkForObjectConnections(true) recomputes from there.
			objectManager.resetObjectConnection ();
			
			wireManager.resetAllConnections ();
			wireManager.addAllConnections ();
			
			objectManager.checkForObjectConnections (true);
			// A true result makes add stop the drag sound, play wireDelete and return false
			// without trying the merge table.
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same teardown as conInternet, but it fires when both ends reach a Sheep, or when one end
	/// reaches a Sheep and the other reaches a Wifi. Two Wifi ends on their own are left to
	/// conWifi, which add calls afterwards.
	/// </summary>
	bool conSheep (Wire connection, Wire connectionWire, Vector2 position, Vector2 pos0)
	{
		bool sheepCheck1 = false, sheepCheck2 = false, sheepCheck3 = false, sheepCheck4 = false;
		
		sheepCheck1 = isConnectedToSheep (connection, true);
		sheepCheck2 = isConnectedToSheep (connectionWire, true);
		
		if (!sheepCheck1) {
			sheepCheck1 = isConnectedToSheep (connection, false);
		}
		
		if (!sheepCheck2) {
			sheepCheck2 = isConnectedToSheep (connectionWire, false);
		}
		
		// sheepCheck3 and sheepCheck4 hold Wifi reachability, not Sheep. As with the Sheep checks,
		// the con0 walk is tried first and the con1 walk only if it fails.
		sheepCheck3 = isConnectedToWifi (connection, true);
		sheepCheck4 = isConnectedToWifi (connectionWire, true);
		
		if (!sheepCheck3) {
			sheepCheck3 = isConnectedToWifi (connection, false);
		}
		
		if (!sheepCheck4) {
			sheepCheck4 = isConnectedToWifi (connectionWire, false);
		}
		
		// Example: connection reaches a Sheep (check1) and connectionWire reaches a Wifi (check4),
		// so both networks are torn down. If connection reaches only a Wifi and connectionWire
		// only a Wifi, nothing happens here.
		if ((sheepCheck1 && sheepCheck2) || (sheepCheck1 && sheepCheck4) || (sheepCheck2 && sheepCheck3)) {

			removeAllConnectedWires (connection, true);
			removeAllConnectedWires (connectionWire, true);
			
			gameMap.clearAt ((int)position.x, (int)position.y);
			gameMap.clearAt ((int)pos0.x, (int)pos0.y);
			
			objectManager.resetObjectConnection ();
			
			wireManager.resetAllConnections ();
			wireManager.addAllConnections ();
			
			objectManager.checkForObjectConnections (true);
			return true;
		}
		return false;
		
	}
	
	/// <summary>
	/// This is the third and last teardown check in add. It returns true, after removing both
	/// networks, when each wire reaches a Wifi along con0 or, failing that, con1.
	/// </summary>
	bool conWifi (Wire connection, Wire connectionWire, Vector2 position, Vector2 pos0)
	{
		bool wifiCheck1 = false, wifiCheck2 = false;
		
		wifiCheck1 = isConnectedToWifi (connection, true);
		wifiCheck2 = isConnectedToWifi (connectionWire, true);
		
		if (!wifiCheck1) {
			wifiCheck1 = wireManager.isConnectedToWifi (connection, false);
		}
		
		if (!wifiCheck2) {
			wifiCheck2 = wireManager.isConnectedToWifi (connectionWire, false);
		}
		
		// It only fires when both wires qualify; a single Wifi-fed end falls through to the merge
		// table in add.
		if (wifiCheck1 && wifiCheck2) {
			
			removeAllConnectedWires (connection, true);
			removeAllConnectedWires (connectionWire, true);
			
			gameMap.clearAt ((int)position.x, (int)position.y);
			gameMap.clearAt ((int)pos0.x, (int)pos0.y);
			
			objectManager.resetObjectConnection ();
			
			wireManager.resetAllConnections ();
			wireManager.addAllConnections ();
			
			objectManager.checkForObjectConnections (true);
			return true;
		}
		return false;
	}

	// add - adds a wire to the specified position to the screen (public method)
	public bool add(Vector2 position, InputControl.DIRECTION direction, Wire connection, bool allowConnection0 = true, bool allowConnection1 = true, bool inet = false, bool connect = false, bool sheepCon = false, bool virus = false)
	{
		// The result is true only when the target cell already holds a wire and no connection was
		// given. Every other path returns false, including a successful placement, a merge, a
		// teardown and an undo.
		int newType = 0;
		// Occupied cell: what happens next depends on whether a wire to extend from was given.
		if (wireMap.ContainsKey(position))
		{

			if(connection != null){
				// connectionWire is the wire already in the target cell; connection is the wire
				// the drag came from.
				Wire connectionWire = getWireAt(position);
				// getWirePos throws InvalidOperationException if connection is not in wireMap, so
				// connection must still be placed on the map when add is called.
				Vector2 pos0 = getWirePos(connection);
				bool connecting = false;
				// wireType (the dragged-from wire) and wireType0 (the wire in the target cell) are
				// read once here, and the merge table below keys on both.
				Wire.WireType wireType = (Wire.WireType)(connection.wireType);
				
				Wire.WireType wireType0 = (Wire.WireType)(connectionWire.wireType);
				bool allowVirusRm = false;
				
				// The teardown checks run in the order Internet, Sheep, Wifi and stop at the first
				// one that fires, because that check has already removed both wires.
				if (conInternet(connection, connectionWire, position, pos0)){
					wireDragSource.Stop();
					Singleton<AudioManager>.Instance.Play(wireDelete);
					return false;
				}
				
				if(conSheep(connection, connectionWire, position, pos0)){
					wireDragSource.Stop();
					Singleton<AudioManager>.Instance.Play(wireDelete);
					return false;
				}
				
				if (conWifi(connection, connectionWire, position, pos0)){
					wireDragSource.Stop();
					Singleton<AudioManager>.Instance.Play(wireDelete);
					return false;
				}
				
				// When the target cell holds an anti-virus Hub, the merge table below runs even if
				// a wire is virused, and removeVirus is called on connection first if it is
				// virused.
				if(objectManager.getObjectAt(position) as Hub != null && (objectManager.getObjectAt(position) as Hub).antiVirus){
					allowVirusRm = true;
					if(connection.virused){
						connection.removeVirus(connection);
					}
				}
				
				// This reads as (!connection.virused && !connectionWire.virused) || allowVirusRm,
				// because && binds tighter than ||. Otherwise every virused wire on the map is
				// removed through clearVirused and no merge happens.
				if(!connection.virused && !connectionWire.virused || allowVirusRm){
					// East turns
					if(direction == InputControl.DIRECTION.EAST){
						// A connection of HalfHorLeft always becomes Hor. Example: a HalfHorRight
						// in the target cell also becomes Hor, and a Ver there becomes TLeft.
						if(wireType == Wire.WireType.HalfHorLeft){
							if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TRight){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.HalfVerBottom){
							if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TRight){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.HalfVerTop){
							if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TRight){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.TLeft){
							if(wireType0 == Wire.WireType.TRight){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.TurnUp){
							if(wireType0 == Wire.WireType.TRight){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.TurnLeft){
							if(wireType0 == Wire.WireType.TRight){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.Ver){
							if(wireType0 == Wire.WireType.TRight){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
						}
					}
					else if(direction == InputControl.DIRECTION.WEST){
						// Example: HalfHorRight dragged west into HalfHorLeft makes both Hor, and
						// dragged into TurnLeft it gives Hor and TDown.
						if(wireType == Wire.WireType.HalfHorRight){
							if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TLeft){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.Hor);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.HalfVerBottom){
							if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TLeft){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.HalfVerTop){
							if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TLeft){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.TRight){
							if(wireType0 == Wire.WireType.TLeft){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.TurnDown){
							if(wireType0 == Wire.WireType.TLeft){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.TurnRight){
							if(wireType0 == Wire.WireType.TLeft){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.Ver){
							if(wireType0 == Wire.WireType.TLeft){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Ver){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.Hor);
								connecting = true;
							}
						}
					}
					else if(direction == InputControl.DIRECTION.SOUTH){
						// Example: HalfVerTop dragged south into HalfVerBottom makes both Ver, and
						// dragged into Hor it gives Ver and TUp.
						if(wireType == Wire.WireType.HalfVerTop){
							if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TDown){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}

						}
						else if(wireType == Wire.WireType.HalfHorLeft){
							if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TDown){
								connection.changeType((int) Wire.WireType.TurnLeft);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.HalfHorRight){
							if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TDown){
								connection.changeType((int) Wire.WireType.TurnRight);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.TUp){
							if(wireType0 == Wire.WireType.TDown){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}

						}
						else if(wireType == Wire.WireType.TurnDown){
							if(wireType0 == Wire.WireType.TDown){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}

						}
						else if(wireType == Wire.WireType.TurnUp){
							if(wireType0 == Wire.WireType.TDown){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}

						}
						else if(wireType == Wire.WireType.Hor){
							if(wireType0 == Wire.WireType.TDown){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnRight){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnLeft){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TurnUp);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.TurnDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerBottom){
								connection.changeType((int) Wire.WireType.TDown);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}

						}

					}
					// Up turns
					else if(direction == InputControl.DIRECTION.NORTH){
						if(wireType == Wire.WireType.HalfVerBottom){
							if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TUp){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.Ver);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}

						}
						else if(wireType == Wire.WireType.HalfHorLeft){
							if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TUp){
								connection.changeType((int) Wire.WireType.TurnUp);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.HalfHorRight){
							if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TUp){
								connection.changeType((int) Wire.WireType.TurnDown);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.TDown){
							if(wireType0 == Wire.WireType.TUp){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.Cross);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.TurnRight){
							if(wireType0 == Wire.WireType.TUp){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.TRight);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.TurnLeft){
							if(wireType0 == Wire.WireType.TUp){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.TLeft);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
						}
						else if(wireType == Wire.WireType.Hor){
							if(wireType0 == Wire.WireType.TUp){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.Cross);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnDown){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.TurnUp){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.Hor){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TDown);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorLeft){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TurnLeft);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfHorRight){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.TurnRight);
								connecting = true;
							}
							else if(wireType0 == Wire.WireType.HalfVerTop){
								connection.changeType((int) Wire.WireType.TUp);
								connectionWire.changeType((int) Wire.WireType.Ver);
								connecting = true;
							}
						}

					}
				} else {
					// Either wire is virused and the target cell has no anti-virus Hub. Every
					// virused wire on the whole map is removed, not just these two, and connecting
					// stays false.
					wireManager.clearVirused();
				}
				
				// inerConnect links the two wires only after both types were upgraded by the table
				// above.
				if(connecting){
					wireDragSource.Stop();
					connection.inerConnect(connectionWire);
				}
				else if(!connection.virused && !connectionWire.virused){
					SnappableObject obj = objectManager.getObjectAt(position);
					// obj2 is the object under connection's cell. getWirePosition is used here,
					// which yields Vector2.zero for a wire missing from the map instead of
					// throwing.
					SnappableObject obj2 = objectManager.getObjectAt(getWirePosition(connection));

					Hub hub = obj as Hub;
					Hub hub2 = obj2 as Hub;
					Internet inet1 = obj as Internet;
					Internet inet2 = obj2 as Internet;

					// A Hub next to a Hub, or a Hub next to an Internet in either order: the step
					// is ignored and both wires are kept as they are.
					if(hub != null && hub2 != null || (hub != null && inet2 != null) || (hub2 != null && inet1 != null)){
						return false;
					}
					// The sound feedback happens only when the target cell has no object, but the
					// removal below runs either way.
					if(obj == null){
						wireDragSource.Stop();
						Singleton<AudioManager>.Instance.Play(wireDelete);
					}
					// This undoes the step. removeWireAt disconnects the two wires and removes
					// each one left with no connections. It rebuilds connection state only if
					// either cell holds an object.
					removeWireAt(position, getWirePosition(connection), true, direction, true);
				}
			} else{
				// Occupied cell and no wire to extend from: nothing is created and true is
				// returned.
				return true;
			}
			// Every occupied-cell path with a connection that did not return earlier ends here,
			// whether it merged or not.
			return false;
		}
		else
		{
			// Empty cell reached from an existing wire: resolveWire reshapes connection and
			// returns the type for the new cell. The world vector is the cell times squareSize at
			// wireDepth; for example cell (3,2) gives (15.36, 10.24, wireDepth).
			if(connection != null){
				newType = resolveWire (direction, connection, position, new Vector3(position.x * squareSize, position.y * squareSize, wireDepth));
			}
			else{
				// First click with no wire to extend: the new cell gets a half type picked by
				// direction, and createWireStart places the matching half one cell back, which
				// then becomes connection. Example: NORTH at (4,2) puts HalfVerBottom at (4,2) and
				// HalfVerTop at (4,1).
				if (direction == InputControl.DIRECTION.EAST) {
					newType = (int) Wire.WireType.HalfHorLeft;
				}
				else if (direction == InputControl.DIRECTION.WEST) {
					newType = (int) Wire.WireType.HalfHorRight;
				}
				else if (direction == InputControl.DIRECTION.SOUTH) {
					newType = (int) Wire.WireType.HalfVerTop;
				}
				else if(direction == InputControl.DIRECTION.NORTH){
					newType = (int) Wire.WireType.HalfVerBottom;
				}
				connection = createWireStart(position, new Vector3(position.x * squareSize, position.y * squareSize, wireDepth), (Wire.WireType) newType, direction, inet, connect, sheepCon, virus);
				
				// allowConnection0 applies only to the starter wire. allowConnection1 is applied
				// further down to the wire placed at position.
				if(!allowConnection0){
					connection.setCanConnect(false);
				}
			}
			
			// The drag sound is started only when it is not already playing and mouse button 0 is
			// held.
			if (!wireDragSource.isPlaying) {
				if (Input.GetMouseButton(0)) {
					wireDragSource.Play();
				}
			}
			
			// The pooled object is re-parented under parentMap and positioned by levelManager's
			// grid transform, not by the squareSize-based world vector built above.
			GameObject wire = wirePool.getObject ();
			wire.transform.parent = parentMap;
			wire.transform.position = levelManager.GetGridTransform((int)position.x,(int)position.y);
			wire.SetActive (true);
			Wire wireScript = wire.GetComponent<Wire>();
			// init receives connection as the wire this one extends from; after a first click,
			// that is the starter returned by createWireStart.
			wireScript.init(newType, connection, inet, connect, sheepCon, virus);
			// This Add cannot hit a duplicate key, because this branch runs only when position is
			// not yet a key in wireMap.
			wireMap.Add (position, wireScript);
			
			// remember to add the new wire node!
			gameMap.addObjectAt ((int)position.x, (int)position.y, MapNode.ObjectTypes.Wire);
			
			// Binds the new wire to any Sheep, Hub or Wifi in the same cell. A Hub with antiVirus
			// set also has removeVirus called on the new wire.
			Sheep sheep = objectManager.getObjectAt (position) as Sheep;
			Hub hub = objectManager.getObjectAt (position) as Hub;
			Wifi wifi = objectManager.getObjectAt (position) as Wifi;
			if (sheep != null) {
				sheep.setWire (wireScript);
			}
			if (hub != null) {
				hub.setWire (wireScript);
				if(hub.antiVirus){
					wireScript.removeVirus(wireScript);
				}
			}
			if(wifi != null){
				wifi.setWire(wireScript);
			}

			if(!allowConnection1){
				wireScript.setCanConnect(false);
			}

			// A successful placement also returns false, so callers cannot tell it apart from a
			// merge or a teardown by the result alone.
			return false;
		}
	}
	
	// getWirePosition - returns the position given a particular wire on the game map. Vector2.zero if not found (private)
	private Vector2 getWirePosition(Wire wire)
	{
		// This is a linear scan comparing by reference. A wire actually stored at (0,0) and a wire
		// not in the map both give Vector2.zero, unlike getWirePos, which throws for a missing
		// wire.
		foreach (KeyValuePair<Vector2, Wire> wireEntry in wireMap)
		{
			if(wireEntry.Value == wire)
			{
				return wireEntry.Key;
			}
		}
		return Vector2.zero;
	}
	
	// createWireStart - This method is used to create wires that are entirely below the pointer at the time.
	// This method creates the first of two wires. This method is designed for the first click when creating wires. (private)
	private Wire createWireStart(Vector2 pos, Vector3 worldPos, Wire.WireType wireType, InputControl.DIRECTION direction, bool inet, bool connect, bool sheepCon, bool virus)
	{
		// Direction types are mirrored here: a HalfHorLeft request places HalfHorRight one cell to
		// the left, HalfHorRight places HalfHorLeft one cell right, HalfVerBottom places HalfVerTop
		// one cell down, HalfVerTop places HalfVerBottom one cell up. For example, pos (4,2) with
		// HalfHorRight places HalfHorLeft at (5,2).
		int newType = 0;
		Vector3 worldPos1 = Vector3.zero;
		Vector2 pos1 = Vector2.zero;
		
		if (wireType == Wire.WireType.HalfHorLeft) {
			newType = (int) Wire.WireType.HalfHorRight;
			worldPos1 = new Vector3(worldPos.x - squareSize, worldPos.y, wireDepth);
			pos1 = new Vector2(pos.x - 1, pos.y);
		} else if (wireType == Wire.WireType.HalfHorRight) {
			newType = (int) Wire.WireType.HalfHorLeft;
			worldPos1 = new Vector3(worldPos.x + squareSize, worldPos.y, wireDepth);
			pos1 = new Vector2(pos.x + 1, pos.y);
		} else if (wireType == Wire.WireType.HalfVerBottom) {
			newType = (int) Wire.WireType.HalfVerTop;
			worldPos1 = new Vector3(worldPos.x, worldPos.y - squareSize, wireDepth);
			pos1 = new Vector2(pos.x, pos.y - 1);
		} else if (wireType == Wire.WireType.HalfVerTop) {
			newType = (int) Wire.WireType.HalfVerBottom;
			worldPos1 = new Vector3(worldPos.x, worldPos.y + squareSize, wireDepth);
			pos1 = new Vector2(pos.x, pos.y + 1);
		}
		
		// The starter is placed the same way as in add. pos1 must be free, because Dictionary.Add
		// throws ArgumentException for a key already in wireMap.
		GameObject wire = wirePool.getObject ();
		wire.transform.parent = parentMap;
		wire.transform.position = levelManager.GetGridTransform((int)pos1.x,(int)pos1.y);
		wire.SetActive (true);
		Wire wireScript = wire.GetComponent<Wire>();
		// The starter has no wire to extend from, so its connection argument is null. It gets the
		// same inet, connect, sheepCon and virus flags that add passes to the second wire.
		wireScript.init (newType, null, inet, connect, sheepCon, virus);
		wireMap.Add (pos1, wireScript);
		
		// remember to add the new wire node!
		gameMap.addObjectAt ((int)pos1.x, (int)pos1.y, MapNode.ObjectTypes.Wire);
		
		// Same object binding as in add, but without the anti-virus removeVirus call that add
		// makes for a Hub.
		Sheep sheep = objectManager.getObjectAt (pos1) as Sheep;
		if (sheep != null) {
			sheep.setWire (wireScript);
		}

		Hub hub = objectManager.getObjectAt (pos1) as Hub;
		if (hub != null) {
			hub.setWire (wireScript);
		}

		Wifi wifi = objectManager.getObjectAt (pos1) as Wifi;
		if(wifi != null){
			wifi.setWire(wireScript);
		}

		// add keeps this wire as connection and passes it to init of the wire it places at the
		// clicked cell.
		return wireScript;
	}
	
	/// <summary>
	/// Walks con1 links from w until the first wire whose cell holds an object, and returns that
	/// object if it is an Internet, otherwise null. It also returns null when the chain ends first.
	/// Only the con1 chain is followed, so branches on other links are not searched.
	/// </summary>
	public Internet getInternetObject(Wire w)
	{
		Wire wire = w; 
		SnappableObject node = null;
		Internet internetNode = null;
		
		while (wire != null) 
		{
			// A wire missing from wireMap maps to Vector2.zero here, so it is checked against
			// whatever object sits at (0,0).
			node = objectManager.getObjectAt(getWirePosition(wire));
			if(node != null) // there's a node
			{
				internetNode = node as Internet;
				if(internetNode != null)
				{
					return internetNode;
				}
				else
				{
					return null;
				}
			}
			wire = wire.getCon1(); 
		}
		return null;
	}
	
	/// <summary>
	/// Returns null for an empty cell, because TryGetValue sets the out value to its default when
	/// the key is missing.
	/// </summary>
	public Wire getWireAt(Vector2 position) {
		Wire wire;
		
		wireMap.TryGetValue (position, out wire);
		
		return wire;
	}
	
	/// <summary>
	/// First throws InvalidOperationException when the wire is not in wireMap; use getWirePosition
	/// wherever a missing wire is possible. It scans every entry.
	/// </summary>
	public Vector2 getWirePos(Wire wire) {
		return wireMap.Where (w => w.Value == wire).First ().Key;
	}
	
	// resolveWire - This method determines the wire type a wire should be given a particular direction
	private int resolveWire(InputControl.DIRECTION direction, Wire endWire, Vector2 pos, Vector3 worldPos) {
		// Opens endWire toward direction by changing its type, and returns the type for the new
		// cell. When a case matches, the new cell gets HalfHorLeft for EAST, HalfHorRight for
		// WEST, HalfVerBottom for NORTH and HalfVerTop for SOUTH. Example: a HalfHorLeft extended
		// NORTH becomes TurnUp, and the new cell gets HalfVerBottom.
		Wire.WireType wireType = (Wire.WireType)(endWire.wireType);
		if (direction == InputControl.DIRECTION.EAST && wireType == Wire.WireType.HalfHorLeft) {
			endWire.changeType((int) Wire.WireType.Hor);
			return (int) Wire.WireType.HalfHorLeft;
		}
		if (direction == InputControl.DIRECTION.NORTH && wireType == Wire.WireType.HalfHorLeft) {
			endWire.changeType((int) Wire.WireType.TurnUp);
			return (int) Wire.WireType.HalfVerBottom;
		}
		if (direction == InputControl.DIRECTION.NORTH && wireType == Wire.WireType.HalfHorRight) {
			endWire.changeType((int) Wire.WireType.TurnDown);
			return (int) Wire.WireType.HalfVerBottom;
		}
		if (direction == InputControl.DIRECTION.SOUTH && wireType == Wire.WireType.HalfHorLeft) {
			endWire.changeType((int) Wire.WireType.TurnLeft);
			return (int) Wire.WireType.HalfVerTop;
		}
		if (direction == InputControl.DIRECTION.SOUTH && wireType == Wire.WireType.HalfHorRight) {
			endWire.changeType((int) Wire.WireType.TurnRight);
			return (int) Wire.WireType.HalfVerTop;
		}
		if (direction == InputControl.DIRECTION.WEST && wireType == Wire.WireType.HalfHorRight) {
			endWire.changeType((int) Wire.WireType.Hor);
			return (int) Wire.WireType.HalfHorRight;
		}
		// Straight continuation: a half wire extended in its own line becomes a full straight
		// piece, for example HalfVerBottom going NORTH becomes Ver.
		if (direction == InputControl.DIRECTION.NORTH && wireType == Wire.WireType.HalfVerBottom) {
			endWire.changeType((int) Wire.WireType.Ver);
			return (int) Wire.WireType.HalfVerBottom;
		}
		if (direction == InputControl.DIRECTION.EAST && wireType == Wire.WireType.HalfVerBottom) {
			endWire.changeType((int) Wire.WireType.TurnRight);
			return (int) Wire.WireType.HalfHorLeft;
		}
		if (direction == InputControl.DIRECTION.EAST && wireType == Wire.WireType.HalfVerTop) {
			endWire.changeType((int) Wire.WireType.TurnDown);
			return (int) Wire.WireType.HalfHorLeft;
		}
		if (direction == InputControl.DIRECTION.WEST && wireType == Wire.WireType.HalfVerBottom) {
			endWire.changeType((int) Wire.WireType.TurnLeft);
			return (int) Wire.WireType.HalfHorRight;
		}
		if (direction == InputControl.DIRECTION.WEST && wireType == Wire.WireType.HalfVerTop) {
			endWire.changeType((int) Wire.WireType.TurnUp);
			return (int) Wire.WireType.HalfHorRight;
		}
		if (direction == InputControl.DIRECTION.SOUTH && wireType == Wire.WireType.HalfVerTop) {
			endWire.changeType((int) Wire.WireType.Ver);
			return (int) Wire.WireType.HalfVerTop;
		}
		// Corner and T types gain one more arm, but each accepts only the directions listed; any
		// other direction falls through to the default at the end.
		if (wireType == Wire.WireType.TurnUp) 
		{
			if (direction == InputControl.DIRECTION.SOUTH) {
				endWire.changeType((int) Wire.WireType.TLeft);
				return (int) Wire.WireType.HalfVerTop;
			}
			if (direction == InputControl.DIRECTION.EAST) {
				endWire.changeType((int) Wire.WireType.TUp);
				return (int) Wire.WireType.HalfHorLeft;
			}
		} 
		else if (wireType == Wire.WireType.TurnDown) 
		{
			if (direction == InputControl.DIRECTION.SOUTH) {
				endWire.changeType((int) Wire.WireType.TRight);
				return (int) Wire.WireType.HalfVerTop;
			}
			if (direction == InputControl.DIRECTION.WEST) {
				endWire.changeType((int) Wire.WireType.TUp);
				return (int) Wire.WireType.HalfHorRight;
			}
		} 
		else if (wireType == Wire.WireType.TurnLeft) 
		{
			if (direction == InputControl.DIRECTION.NORTH) {
				endWire.changeType((int) Wire.WireType.TLeft);
				return (int) Wire.WireType.HalfVerBottom;
			}
			if (direction == InputControl.DIRECTION.EAST) {
				endWire.changeType((int) Wire.WireType.TDown);
				return (int) Wire.WireType.HalfHorLeft;
			}
		} 
		else if (wireType == Wire.WireType.TurnRight) 
		{
			if (direction == InputControl.DIRECTION.NORTH) {
				endWire.changeType((int) Wire.WireType.TRight);
				return (int) Wire.WireType.HalfVerBottom;
			}
			if (direction == InputControl.DIRECTION.WEST) {
				endWire.changeType((int) Wire.WireType.TDown);
				return (int) Wire.WireType.HalfHorRight;
			}
		} 
		else if (wireType == Wire.WireType.TUp) 
		{
			// Each T type becomes Cross in exactly one direction, for example TUp with SOUTH or
			// TRight with WEST.
			if (direction == InputControl.DIRECTION.SOUTH) {
				endWire.changeType((int) Wire.WireType.Cross);
				return (int) Wire.WireType.HalfVerTop;
			}
		} 
		else if (wireType == Wire.WireType.TDown) 
		{
			if (direction == InputControl.DIRECTION.NORTH) {
				endWire.changeType((int) Wire.WireType.Cross);
				return (int) Wire.WireType.HalfVerBottom;
			}
		} 
		else if (wireType == Wire.WireType.TLeft) 
		{
			if (direction == InputControl.DIRECTION.EAST) {
				endWire.changeType((int) Wire.WireType.Cross);
				return (int) Wire.WireType.HalfHorLeft;
			}
		} 
		else if (wireType == Wire.WireType.TRight) 
		{
			if (direction == InputControl.DIRECTION.WEST) {
				endWire.changeType((int) Wire.WireType.Cross);
				return (int) Wire.WireType.HalfHorRight;
			}
		} 
		else if (wireType == Wire.WireType.Hor) 
		{
			// A Hor accepts only NORTH and SOUTH, giving TUp or TDown; EAST or WEST reach the
			// default.
			if (direction == InputControl.DIRECTION.NORTH) {
				endWire.changeType((int) Wire.WireType.TUp);
				return (int) Wire.WireType.HalfVerBottom;
			}
			if (direction == InputControl.DIRECTION.SOUTH) {
				endWire.changeType((int) Wire.WireType.TDown);
				return (int) Wire.WireType.HalfVerTop;
			}
		} 
		else if (wireType == Wire.WireType.Ver) 
		{
			if (direction == InputControl.DIRECTION.WEST) {
				endWire.changeType((int) Wire.WireType.TLeft);
				return (int) Wire.WireType.HalfHorRight;
			}
			if (direction == InputControl.DIRECTION.EAST) {
				endWire.changeType((int) Wire.WireType.TRight);
				return (int) Wire.WireType.HalfHorLeft;
			}
		}
		// Default when no case matched, for example EAST from Hor or any direction from Cross.
		// endWire is left unchanged and HalfVerBottom is returned whatever the direction.
		return (int) Wire.WireType.HalfVerBottom;
	}
	
	/// <summary>
	/// Clears the wire link on a Sheep, Hub or Wifi at pos; a cell with any other object, or none,
	/// is left alone. Every removal path in this class calls it, so an object is not left linked to
	/// a deactivated wire.
	/// </summary>
	public void removeWireFromObject(Vector2 pos) {
		SnappableObject snappableObj = objectManager.getObjectAt(pos);
		Sheep sheepObj = snappableObj as Sheep;
		Hub hubObj = snappableObj as Hub;
		Wifi wifiObj = snappableObj as Wifi;
		if (sheepObj) {
			sheepObj.setWire (null);
		} 
		if (hubObj) {
			hubObj.setWire (null);
		}
		if(wifiObj){
			wifiObj.setWire(null);
		}
	}
	
	/// <summary>
	/// Removes every wire that has neither its internet flag nor its connected flag set.
	/// </summary>
	public void clearUnconnected() {
		Wire wire = null;
		// The keys are copied first, because removing from a Dictionary while enumerating it
		// directly throws InvalidOperationException.
		List<Vector2> keys = new List<Vector2> (wireMap.Keys);
		foreach (Vector2 val in keys)
		{
			wire = null;
			wireMap.TryGetValue(val, out wire);
			if(wire != null && !wire.internet && !wire.connected)
			{
				// Removal steps shared by the clear methods: clean the Wire, unlink its object,
				// deactivate the pooled GameObject, clear the Map cell, then drop the key.
				wire.clean ();
				removeWireFromObject(val);
				wire.gameObject.SetActive (false);
				gameMap.clearAt((int)val.x, (int)val.y);
				wireMap.Remove(val);
			}
		}
	}

	/// <summary>
	/// Removes every wire whose virused flag is set, anywhere on the map. add calls it when a drag
	/// meets a virused wire and the target cell has no anti-virus Hub.
	/// </summary>
	public void clearVirused() {
		Wire wire = null;
		List<Vector2> keys = new List<Vector2> (wireMap.Keys);
		foreach (Vector2 val in keys)
		{
			wire = null;
			wireMap.TryGetValue(val, out wire);
			if(wire != null && wire.virused)
			{
				wire.clean ();
				removeWireFromObject(val);
				wire.gameObject.SetActive (false);
				gameMap.clearAt((int)val.x, (int)val.y);
				wireMap.Remove(val);
			}
		}
	}

	/// <summary>
	/// Removes every wire with the same steps, leaving wireMap empty.
	/// </summary>
	public void clearAll() {
		Wire wire = null;
		List<Vector2> keys = new List<Vector2> (wireMap.Keys);
		foreach (Vector2 val in keys)
		{
			wire = null;
			wireMap.TryGetValue(val, out wire);
			if(wire != null)
			{
				wire.clean ();
				removeWireFromObject(val);
				wire.gameObject.SetActive (false);
				gameMap.clearAt((int)val.x, (int)val.y);
				wireMap.Remove(val);
			}
		}
	}
	
	// removeWireAt - This commands destroys the wire from the map as well as the on-screen units. 
	public void removeWireAt(Vector2 pos0, Vector2 pos1, bool disconnect, InputControl.DIRECTION dir, bool hubRm = false) {
		// pos0 holds the wire being cut off (wire), and pos1 holds the neighbour (wire0) that
		// drops its link to it. dir and hubRm are passed on to removeConnection unchanged.
		Wire wire = null;
		Wire wire0 = null;
		bool connected = false;

		// Either lookup leaves null when its cell has no wire, and the matching part below is then
		// skipped.
		wireMap.TryGetValue(pos0, out wire);
		wireMap.TryGetValue(pos1, out wire0);
		
		if (wire0 != null) {
			wire0.removeConnection(wire, disconnect, dir, hubRm);
			// The virus test on wire0 tries con0 first and then con1, because isConnectedToVirus
			// uses the opposite sense of forward from the other walkers. It runs before wire0 can
			// be removed below.
			if(!connected) {
				connected = isConnectedToVirus(wire0);
			}
			if(!connected){
				connected = isConnectedToVirus(wire0, true);
			}
			
			// A neighbour left with no connections is removed and set to null, so it is neither
			// re-infected nor touched again below.
			if (wire0.getNumberOfCons () == 0) {
				wireMap.Remove (pos1);
				wire0.gameObject.SetActive (false);
				wire0.clean ();
				removeWireFromObject(pos1);
				gameMap.clearAt((int)pos1.x, (int)pos1.y);
				wire0 = null;
			}
		}
		if (wire != null) {
			// With disconnect false, the wire at pos0 is removed in any case; with true, only when
			// it has no connections left. add passes true, so the target wire survives if it still
			// joins other wires.
			if (!disconnect || wire.getNumberOfCons() == 0) {
				wireMap.Remove (pos0);
				wire.gameObject.SetActive (false);
				wire.clean ();
				removeWireFromObject(pos0);
				gameMap.clearAt((int)pos0.x, (int)pos0.y);
				wire = null;
			}
		}
		
		SnappableObject obj = objectManager.getObjectAt(pos0);
		SnappableObject obj1 = objectManager.getObjectAt(pos1);
		// Connection state is rebuilt only when an object sits in either cell; edits between plain
		// wire cells leave the flags on the rest of the network as they were.
		if (obj != null || obj1 != null) {
			// Re-infects wire0 when the virus test above found a virused Sheep at the end of its
			// chain, before the rebuild runs.
			if(wire0 != null && connected){
				wire0.addVirus(wire0);
			}
			// Rebuild order here: wire links are reset, then object connections, then
			// addAllConnections re-binds the wires on object cells, then
			// checkForObjectConnections(true) runs.
			resetAllConnections ();
			objectManager.resetObjectConnection ();
			addAllConnections ();
			objectManager.checkForObjectConnections (true);
		}
	}
	
	/// <summary>
	/// Calls Wire.resetAllConnections on every wire. Callers in this class follow it with
	/// addAllConnections and then checkForObjectConnections(true).
	/// </summary>
	public void resetAllConnections() {
		Wire wire = null;
		List<Vector2> keys = new List<Vector2> (wireMap.Keys);
		foreach (Vector2 val in keys)
		{
			wire = null;
			wireMap.TryGetValue(val, out wire);
			if(wire != null)
			{
				wire.resetAllConnections();
			}
		}
	}
	
	public void addAllConnections() {
		// Only cells that hold both an object and a wire are touched. The object is re-linked to
		// that wire, and the wire's connected state is seeded from the object's givesInternet and
		// givesSheep, keeping its current virused flag.
		Dictionary<Vector2, SnappableObject> objMap = objectManager.getObjectMap ();
		SnappableObject obj = null;
		Wire wire = null;
		
		List<Vector2> keys = new List<Vector2> (objMap.Keys);
		bool sheepConnection = false, internetConnection = false;
		Sheep sheep = null;
		Hub hub = null;
		Wifi wifi = null;

		foreach (Vector2 val in keys)
		{
			sheepConnection = false;
			internetConnection = false;
			obj = objectManager.getObjectAt(val);
			// TryGetValue writes null when the cell has no wire, so a wire from the previous
			// object cell never carries over into this one.
			wireMap.TryGetValue(val, out wire);
			
			if (obj != null && wire != null) {
				sheep = obj as Sheep;
				hub = obj as Hub;
				wifi = obj as Wifi;

				if(wifi != null){
					wifi.setWire(wire);
				}
				if(hub != null) {
					hub.setWire (wire);
				}
				if (sheep != null) {
					sheep.setWire (wire);
				}

				internetConnection = obj.givesInternet();
				sheepConnection = obj.givesSheep();
				if(wire != null) {
					wire.setConnected (internetConnection, true, sheepConnection, wire.virused);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Deletes wire and, recursively, everything linked to it. A recursive call (first false) stops
	/// at a wire that still has connections and sits on an object cell. The first call never stops
	/// there, even on an object cell.
	/// </summary>
	public void removeAllConnectedWires(Wire wire, bool first = true) {
		if (wire != null) {
			if (wire.getNumberOfCons() != 0 && objectManager.getObjectAt(getWirePosition(wire)) != null && !first) {
				return;
			}
			// All four neighbours are captured before any removal, because removeWireAt below
			// changes wire's connections before the recursion uses them.
			Wire[] connectedWires = new Wire[]{wire.getCon0 (), wire.getCon1 (), wire.getCon2 (), wire.getCon3 ()};
			
			for (int i = 0; i < connectedWires.Length; i++) {
				if (connectedWires[i] != null){
					Vector2 pos0 = getWirePosition (wire);
					Vector2 pos1 = getWirePosition (connectedWires[i]);
					InputControl.DIRECTION dir;
					// dir points from the neighbour toward wire. Wire at (5,2) with a neighbour at
					// (4,2) gives xDif 1 and EAST; a neighbour at (5,3) gives xDif 0, yDif -1 and
					// SOUTH.
					float xDif = pos0.x - pos1.x;
					float yDif = pos0.y - pos1.y;
					if (xDif > 0) {
						dir = InputControl.DIRECTION.EAST;
					} else if (xDif < 0) {
						dir = InputControl.DIRECTION.WEST;
					} else if (yDif > 0) {
						dir = InputControl.DIRECTION.NORTH;
					} else {
						dir = InputControl.DIRECTION.SOUTH;
					}
					// Here the neighbour's cell is pos0 and wire's cell is pos1. wire drops the
					// link, and the neighbour is removed only if it is left with no connections.
					removeWireAt (getWirePosition (connectedWires[i]), pos0, true, dir);
					
				}
			}
			
			// wire may already be gone if the loop left it with no connections, and ContainsValue
			// keeps it from being removed a second time.
			if (wireMap.ContainsValue (wire)) {
				Vector2 pos = getWirePosition (wire);
				wireMap.Remove (pos);
				wire.gameObject.SetActive (false);
				wire.clean ();
				removeWireFromObject(pos);
				gameMap.clearAt ((int)pos.x, (int)pos.y);
			}
			
			// Recurses into every captured neighbour with first false, so the stop rule at object
			// cells applies from here on.
			for (int i = 0; i < connectedWires.Length; i++) {
				if (connectedWires[i] != null){
					removeAllConnectedWires (connectedWires[i], false);
				}
			}
		}
		
	}

	/// <summary>
	/// Walks a single chain, con0 when forward is true and con1 otherwise, and decides at the first
	/// wire whose cell holds an object. It returns true only if that object is a Hub with antiVirus
	/// set; any other object, or the end of the chain, gives false.
	/// </summary>
	public bool isConnectedToAntiVirus(Wire wire, bool forward = true){
		Wire nxtWire = wire;
		
		SnappableObject node = null;
		Hub av = null;

		while (nxtWire != null) {
			node = objectManager.getObjectAt (getWirePosition (nxtWire));
			// The first object found ends the walk even if it is not a Hub, so an anti-virus Hub
			// further along the same chain is never reached.
			if (node != null) {
				av = node as Hub;
				if (av != null) {
					if(av.antiVirus){
						return true;
					}
					return false;
				} else {
					return false;
				}
			}
			if(!forward){
				nxtWire = nxtWire.getCon1 ();
			}
			else {
				nxtWire = nxtWire.getCon0 ();
			}
		}
		return false;
	}
	/// <summary>
	/// Same walk: true when the first object on the chain is an Internet. Branches on con2 and con3
	/// are not followed.
	/// </summary>
	public bool isConnectedToInternet(Wire wire, bool forward = true) {
		Wire nxtWire = wire;
		
		SnappableObject node = null;
		Internet internet = null;
		
		while (nxtWire != null) {
			node = objectManager.getObjectAt (getWirePosition (nxtWire));
			if (node != null) {
				internet = node as Internet;
				if (internet != null) {
					return true;
				} else {
					return false;
				}
			}
			// forward false switches the walk to con1. conInternet uses it as the fallback after
			// the con0 walk fails.
			if(!forward){
				nxtWire = nxtWire.getCon1 ();
			}
			else {
				nxtWire = nxtWire.getCon0 ();
			}
		}
		return false;
	}

	/// <summary>
	/// Same walk, looking for a Wifi. conSheep and conWifi call it with true first and with false
	/// as a fallback.
	/// </summary>
	public bool isConnectedToWifi(Wire wire, bool forward = true) {
		Wire nxtWire = wire;
		
		SnappableObject node = null;
		Wifi wifi = null;
		
		while (nxtWire != null) {
			node = objectManager.getObjectAt (getWirePosition (nxtWire));
			if (node != null) {
				wifi = node as Wifi;
				if (wifi != null) {
					return true;
				} else {
					return false;
				}
			}
			if(!forward){
				nxtWire = nxtWire.getCon1 ();
			}
			else {
				nxtWire = nxtWire.getCon0 ();
			}
		}
		return false;
	}

	/// <summary>
	/// Same walk, looking for any Sheep, whether its virus flag is set or not.
	/// </summary>
	public bool isConnectedToSheep(Wire wire, bool forward = true) {
		Wire nxtWire = wire;
		
		SnappableObject node = null;
		Sheep sheep = null;
		
		while (nxtWire != null) {
			node = objectManager.getObjectAt (getWirePosition (nxtWire));
			if (node != null) {
				sheep = node as Sheep;
				if (sheep != null) {
					return true;
				} else {
					return false;
				}
			}
			if(!forward){
				nxtWire = nxtWire.getCon1 ();
			}
			else {
				nxtWire = nxtWire.getCon0 ();
			}
		}
		return false;
	}

	/// <summary>
	/// Same walk, but with the direction flag reversed: the default forward false follows con0, and
	/// true follows con1. It returns true only when the first object reached is a Sheep whose virus
	/// flag is set.
	/// </summary>
	public bool isConnectedToVirus(Wire wire, bool forward = false) {
		Wire nxtWire = wire;
		
		SnappableObject node = null;
		Sheep sheep = null;
		
		while (nxtWire != null) {
			node = objectManager.getObjectAt (getWirePosition (nxtWire));
			if (node != null) {
				sheep = node as Sheep;
				if (sheep != null) {
					if(sheep.virus){
						return true;
					}
					return false;
				} else {
					return false;
				}
			}
			if(!forward){
				nxtWire = nxtWire.getCon0 ();
			}
			else {
				nxtWire = nxtWire.getCon1 ();
			}
		}
		return false;
	}
	/// <summary>
	/// Calls resetVisited on every wire. Unlike the clear methods, it enumerates wireMap directly,
	/// because nothing in this loop adds or removes entries.
	/// </summary>
	public void resetVisited() {
		foreach (KeyValuePair<Vector2, Wire> wireEntry in wireMap)
		{
			wireEntry.Value.resetVisited();
		}
	}
}
