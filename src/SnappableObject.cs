/*
 * Contract exposing an object's GameObject plus boolean queries about its snapping and effects.
 */
using UnityEngine;

public interface SnappableObject {

	GameObject gObject { get; }


	bool getSnappable ();

	bool getMultiSnap ();

	bool givesSheep ();

	bool givesInternet ();

	bool givesVirus ();

	bool removesVirus ();
}
