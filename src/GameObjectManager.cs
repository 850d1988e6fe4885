using UnityEngine;
using System.Collections.Generic;

public class GameObjectManager : MonoBehaviour
{
		public static GameObjectManager objectManager;
		private Dictionary <Vector2, SnappableObject> objectMap = new Dictionary<Vector2, SnappableObject> ();

		//get instance from prefab
		void Awake ()
		{
				// The last instance to wake becomes the shared one.
				objectManager = this;
		}

		// adds object & position pair to dictionary
		public void addObject (Vector2 position, SnappableObject obj)
		{
				// Duplicate positions are ignored, so the first object placed at a cell stays
				// until removeObjectAt clears it.
				if (!objectMap.ContainsKey (position))
						objectMap.Add (position, obj);
		}

		// returns game object based off of position params
		public SnappableObject getObjectAt (Vector2 position)
		{
				SnappableObject snapObj = null;
				// TryGetValue leaves snapObj null for an empty cell, so callers get null rather
				// than an exception.
				objectMap.TryGetValue (position, out snapObj);
				return snapObj;
		}

		// removes snap obj by position
		public void removeObjectAt (Vector2 position)
		{
				objectMap.Remove (position);
		}

		// returns obj map
		public Dictionary<Vector2, SnappableObject> getObjectMap ()
		{
				// This is the live dictionary, not a copy; changing it while one of the loops
				// below runs over it would throw.
				return objectMap;
		}

		// method which checks various things for game completion:
		// - Is there a connection between sheep and a node?
		// - Are all sheep connected?
		public void checkForObjectConnections (bool checkWin = true)
		{
				Sheep sheepAux;
				Hub hubAux;
				Wifi wifiAux;

				foreach (KeyValuePair<Vector2, SnappableObject> entry in objectMap) {
						sheepAux = entry.Value as Sheep;
						hubAux = entry.Value as Hub;
						wifiAux = entry.Value as Wifi;

						// order should not be changed
						if (sheepAux != null)
								sheepAux.checkIfConnected ();

						if (hubAux != null)
								hubAux.checkIfConnected ();
			
						if (wifiAux != null) {
								
								bool wifiState = wifiAux.givesInternet(); // get wifi state before check
								wifiAux.checkIfConnected();	// and in place after the check

								if(wifiState != wifiAux.givesInternet())
								{
									// A wifi state change can alter what sheep and hubs already
									// visited see, so the whole map is rescanned without a win
									// check; this runs again until a pass finds no wifi change.
									checkForObjectConnections(false);
									// The break is required: the recursive pass has already
									// finished the work, and the outer loop must not continue over
									// state it no longer matches.
									break; // if wifi statuses don't match, reprocess all other objects
								}
						}

						// Runs once per map entry, so sheep wifi state is refreshed after each
						// object is processed.
						checkWifiConnection();

				}

				if (checkWin)
						checkWinConditions ();
		}

		public void checkWinConditions ()
		{
				Sheep AuxSheep;

				foreach (KeyValuePair<Vector2, SnappableObject> entry in objectMap) {
						AuxSheep = entry.Value as Sheep;
						if (AuxSheep != null && !AuxSheep.isConnectedToNetwork()) // has a sheep which isn't connected - game not over
							return;
				}
		}

		public void checkWifiConnection()
		{
				Sheep AuxSheep;

				foreach (KeyValuePair<Vector2, SnappableObject> entry in objectMap) {
						AuxSheep = entry.Value as Sheep;
						if(AuxSheep != null)
							AuxSheep.checkWifiConnection();
				}
		}

		public void resetObjectConnection ()
		{
				Sheep sheepAux;
				Hub hubAux;
				Wifi wifiAux;

				foreach (KeyValuePair<Vector2, SnappableObject> entry in objectMap) {
						sheepAux = entry.Value as Sheep;
						hubAux = entry.Value as Hub;
						wifiAux = entry.Value as Wifi;

						if (sheepAux != null) {
								sheepAux.setWire (null);
								sheepAux.setWifi (null);
								sheepAux.checkIfConnected ();
						}

						if (hubAux != null) {
								hubAux.setWire (null);
								hubAux.checkIfConnected ();
						}

						if (wifiAux != null) {
								wifiAux.setWire(null);
								wifiAux.checkIfConnected();
						}
				}
		}
}
