/*
 * Contract for a type that exposes an enumerable of neighbouring nodes of type N.
 */
using System.Collections.Generic;
public interface IHasNeighbours<N> {
	IEnumerable<N> Neighbours { get; }
}
