/*
 * Holds one grid wire piece, its links to up to four neighbouring pieces, and four boolean states
 * (internet, connected, sheepCon, virused) that spread across linked pieces. An initialised piece
 * shows the single wireObjects mesh whose index equals wireType, taken in WireType order, and
 * resolveColor calls makeActive or makeInactive on it according to the internet flag. Links are
 * made by init or inerConnect, which fill matching slots on both pieces and then run
 * connectionResolver, a depth-first walk guarded by per-wire visited marks that are cleared
 * through manager.resetVisited before each walk. Virus state moves separately, through addVirus
 * and removeVirus. Links are removed by removeConnection, which first reshapes both pieces through
 * newWireType and then clears the slot on each side.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Wire : MonoBehaviour
{

    /// <summary>
    /// Depth cap for connectionResolver. A call whose length is above 48 returns at once, so
    /// starting from length 0 a walk reaches wires at depths 0 through 48, 49 levels in all; wires
    /// further out keep their old flags until some other walk reaches them.
    /// </summary>
    const int MAX_SEARCH_LENGTH = 48;

    /// <summary>
    /// Current shape. It is cast to WireType for the shape tables and used directly as an index
    /// into wireObjects, so it must stay within 0 to 14 and within wireObjects.Length.
    /// </summary>
    private int _wireType;
    /// <summary>
    /// Within this class these flags are set to false only by clean, setConnected,
    /// resetAllConnections and the arguments of init. The walk and forceResolveConnection only ever
    /// change them from false to true.
    /// </summary>
    private bool _connected;
    private bool _internet;
    private bool _sheepCon;
    /// <summary>
    /// The virus flag moves between pieces through addVirus and removeVirus, and from a neighbour
    /// to this piece in init. It is not carried by connectionResolver. A virus on either piece
    /// makes inerConnect refuse the link.
    /// </summary>
    private bool _virused;
    /// <summary>
    /// Walk mark for connectionResolver, which uses it to avoid re-entering a wire within one walk.
    /// It is set by the walk and by setVisited, and cleared by resetVisited and clean. Every walk
    /// started in this class is preceded by manager.resetVisited().
    /// </summary>
    private bool visited = false;

	/// <summary>
	/// Holds one mesh object per WireType value, indexed by the enum's integer value, so the array
	/// order must match the enum. init, changeType and resolveColor all index it with wireType.
	/// </summary>
	public SingleWire[] wireObjects;

	/// <summary>
	/// Assigned from WireManager.wireManager in init. init, inerConnect and setConnected call
	/// resetVisited through this field, so init must run before the other two.
	/// </summary>
	WireManager manager;

	/// <summary>
	/// Neighbour slots. Slots 0 and 1 are the two chain ends. The first pairings that init and
	/// inerConnect try put one wire's slot 0 against the other's slot 1, and the swapChain methods
	/// restore that pattern after a 0-to-0 or 1-to-1 link. Slots 2 and 3 take extra links. A wire
	/// with more than two filled slots is a hub, and virus spreading and chain swapping stop there.
	/// </summary>
	Wire[] cons = new Wire[4];

    /// <summary>
    /// Exposed through setCanConnect and canConnectMore, and set back to true by init and clean.
    /// </summary>
    bool canConnect = true;

    /// <summary>
    /// Plain wrapper over _wireType. Setting it neither switches the mesh nor recolours it;
    /// changeType does both.
    /// </summary>
    public int wireType
    {
        get
        {
            return _wireType;
        }
        set
        {
            _wireType = value;
        }
    }

    public bool connected
    {
        get
        {
            return _connected;
        }
        set
        {
            _connected = value;
        }
    }

    public bool sheepCon
    {
        get
        {
            return _sheepCon;
        }
        set
        {
            _sheepCon = value;
        }
    }

    public bool internet
    {
        get
        {
            return _internet;
        }
        set
        {
            _internet = value;
        }
    }

    public bool virused
    {
        get
        {
            return _virused;
        }
        set
        {
            _virused = value;
        }
    }


	/// <summary>
	/// Returns the piece to a blank, unlinked state: type 0 (HalfVerBottom), all flags and the walk
	/// mark false, no neighbours, at its parent's origin, and every mesh hidden, so nothing shows
	/// until init runs again. Only this wire's own slots are cleared. A neighbour that still points
	/// here keeps that reference until removeMe or nullConnection clears it on that side.
	/// </summary>
	public void clean() {
		wireType = 0;

		_connected = false;
		_internet = false;
        _sheepCon = false;
        _virused = false;

		visited = false;

        canConnect = true;

		// Drops all four neighbour references on this side.
		for (int s = 0; s < cons.Length; s++)
			cons [s] = null;

		transform.localPosition = Vector3.zero;
		
		// Hides every mesh; init later shows the one for the new type.
		for(int i = 0; i < wireObjects.Length; i++) {
			wireObjects[i].gameObject.SetActive(false);				
		}
	}

	/// <summary>
	/// Sets up a newly placed piece and, when con is given, links it to con. The flags passed in
	/// are first merged with con's, so a true on either side ends up on both. Only after that is
	/// the link made and the walk from con started, which lets the walk carry the merged values.
	/// Example: inet false with con.internet true makes this.internet true; inet true with
	/// con.internet false sets con.internet to true.
	/// </summary>
	public void init(int wireType, Wire con, bool inet, bool connect, bool shepc, bool virus)
    {
		this.wireType = wireType;
		// Cached so that the resetVisited calls here, in inerConnect and in setConnected can reach
		// the manager.
		manager = WireManager.wireManager;

		internet = inet;
		connected = connect;
        sheepCon = shepc;
        virused = virus;

		if(con != null) {
            // In each pair of tests, a flag that is true on either side becomes true on both; a
            // false never overwrites a true.
            if(con.internet && !internet)
                internet = con.internet;
            else if(!con.internet && internet)
                con.internet = true;

            if(con.connected && !connected)
                connected = con.connected;
            else if(!con.connected && connected)
                con.connected = true;

            if(con.sheepCon && !sheepCon)
                sheepCon = con.sheepCon;
            else if(!con.sheepCon && sheepCon)
                con.sheepCon = true;

            // Unlike the other three flags, the virus is only copied from con to this piece and is
            // never pushed back to con.
            if(con.virused && !virused)
                virused = con.virused;


            // Attaches to the first free slot of con in the order 1, 0, 2, 3. Taking con's slot 1
            // places this piece after con (this.cons[0] = con), and taking slot 0 places it before
            // (this.cons[1] = con). Slots 2 and 3 make con a hub. When all four are taken, nothing
            // is linked and only the message is logged, but the mesh and colour below are still
            // set.
            if(con.getCon1() == null) {
				cons[0] = con;
				con.cons[1] = this;

                // Clears earlier walk marks so the walk from con can enter wires that a previous
                // walk reached.
                manager.resetVisited();

				// Starts the walk at con with this piece as both the previous wire and the end
				// marker, so the walk never steps back into the new piece.
				con.connectionResolver(this, this);
			}

			else if(con.getCon0() == null) {
				cons[1] = con;
				con.cons[0] = this;

                manager.resetVisited();

                con.connectionResolver(this, this);
			}

			else if(con.cons[2] == null) {
				cons[0] = con;
				con.cons[2] = this;

                manager.resetVisited();

                con.connectionResolver(this, this);
			}

			else if(con.cons[3] == null) {
				cons[0] = con;
				con.cons[3] = this;

                manager.resetVisited();

                con.connectionResolver(this, this);
			}
			else {
				Debug.Log("all ends taken");
			}		
		}

		// wireType must be a valid index into wireObjects. This loop shows only the mesh at that
		// index, and resolveColor below indexes the array with it directly.
		for(int i = 0; i < wireObjects.Length; i++) {
			if(i != wireType) {
				wireObjects[i].gameObject.SetActive(false);
				continue;
			}
			
			wireObjects[i].gameObject.SetActive(true);
		}

        // Reset here as well as in clean, so a reused piece starts out able to link.
        canConnect = true;

		// Runs after the walk from con, which can set flags on this piece through its cameFrom
		// role, so the colour shown includes anything the walk pushed back.
		resolveColor();
	}


    /// <summary>
    /// Clears the virus along a chain, reaching only through slots 0 and 1. The argument is the
    /// wire it came from, so the walk does not step back, and it stops at a wire already clear, so a
    /// loop ends. A hub clears its own flag but does not pass the clear on.
    /// </summary>
    public void removeVirus(Wire me)
    {
        virused = false;

        if(getNumberOfCons() > 2)
            return;

        if(cons[0] != null && cons[0] != me && cons[0].virused)
            cons[0].removeVirus(this);

        if(cons[1] != null && cons[1] != me && cons[1].virused)
            cons[1].removeVirus(this);
    }

    /// <summary>
    /// Counterpart of removeVirus. It marks this wire and, unless the wire is a hub, passes the
    /// mark through slots 0 and 1 to neighbours not yet virused, skipping the one it came from.
    /// Stopping at wires already virused ends the walk on a loop. A hub becomes virused itself but
    /// does not pass the mark on. Example: for a chain A-B-C, B.addVirus(null) marks B, then A
    /// (called with B, so it does not step back), then C.
    /// </summary>
    public void addVirus(Wire me)
    {
        virused = true;

        if(getNumberOfCons() > 2)
            return;

        if(cons[0] != null && cons[0] != me && !cons[0].virused)
            cons[0].addVirus(this);

        if(cons[1] != null && cons[1] != me && !cons[1].virused)
            cons[1].addVirus(this);
    }


	/// <summary>
	/// Hides the current mesh before wireType changes, because the old index is gone afterwards. It
	/// then shows the new mesh and recolours it. type must be a valid index into wireObjects.
	/// </summary>
	public void changeType(int type)
    {	
		wireObjects[wireType].gameObject.SetActive(false);

		wireType = type;
		wireObjects[wireType].gameObject.SetActive(true);

		resolveColor();
	}


	/// <summary>
	/// Colours only the current mesh. The sheepCon-without-internet case and the final case both
	/// call makeInactive, so the mesh is made active exactly when internet is true, whatever
	/// sheepCon holds. connected and virused play no part in the colour.
	/// </summary>
	void resolveColor()
    {
        if(!internet && sheepCon) {
			wireObjects[wireType].makeInactive();
			return;
		}

		if(internet) {
			wireObjects[wireType].makeActive();
			return;
		}

		wireObjects[wireType].makeInactive();
	}
    

    /// <summary>
    /// Depth-first walk that spreads internet, connected and sheepCon across linked wires. On entry
    /// the flags of this wire and cameFrom are merged, so a true on either side ends up on both.
    /// The wire is then marked visited, and the walk continues into every unvisited neighbour other
    /// than cameFrom and endOn. A wire with one link or none stops the walk after the merge. The
    /// colour is refreshed only after the deeper calls return, so it includes flags those calls set
    /// back on this wire.
    /// </summary>
    void connectionResolver(Wire cameFrom, Wire endOn, int length = 0)
    {
        // Each level adds one to length. A wire past the cap is not merged, marked or recoloured
        // by this walk.
        if (length > MAX_SEARCH_LENGTH)
            return;


        if(cameFrom.internet && !internet)
            internet = cameFrom.internet;
        else if(!cameFrom.internet && internet)
            cameFrom.internet = true;

        if(cameFrom.connected && !connected)
            connected = cameFrom.connected;
        else if(!cameFrom.connected && connected)
            cameFrom.connected = true;

        if(cameFrom.sheepCon && !sheepCon)
            sheepCon = cameFrom.sheepCon;
        else if(!cameFrom.sheepCon && sheepCon)
            cameFrom.sheepCon = true;

        // Marked after the merge and before recursing, so no deeper call re-enters this wire.
        visited = true;
        try
        {
            // A wire with exactly two links is a middle piece of a chain. It passes the original
            // endOn down unchanged, so a chain that loops round stops when it reaches the wire the
            // walk started from.
            if(getNumberOfCons() == 2)
            {
                for(int i = 0; i < 4; i++)
                {
                    if(cons[i] != null && cons[i] != endOn && cons[i] != cameFrom && !cons[i].visited)
                        cons[i].connectionResolver(this, endOn, length + 1);
                }
            }
            else if(getNumberOfCons() > 2)
            {
                // At a hub, every branch receives this hub as its endOn, so a branch that loops
                // round stops at the hub.
                for(int i = 0; i < 4; i++)
                {
                    if(cons[i] != null && cons[i] != endOn && cons[i] != cameFrom && !cons[i].visited)
                        cons[i].connectionResolver(this, this, length + 1);
                }
            }
        } catch(System.StackOverflowException) {
            return;
        }
        
        resolveColor();
    }

    /// <summary>
    /// One-way merge: copies internet, connected and sheepCon from wire into this piece, only where
    /// wire's value is true. It never clears a flag and ignores virused. It neither walks further
    /// nor recolours.
    /// </summary>
    void forceResolveConnection(Wire wire)
    {
        if(wire.internet)
            internet = true;

        if(wire.connected)
            connected = true;

        if(wire.sheepCon)
            sheepCon = true;
    }

    /// <summary>
    /// Overwrites all four flags and the colour, then re-merges with every neighbour and walks
    /// outward across each link in both directions. Because merging only adds true values, a false
    /// set here lasts only if no neighbour holds true. Example: setting internet false next to a
    /// neighbour whose internet is true ends with internet true again. virused is stored here but
    /// not pushed to the neighbours.
    /// </summary>
    public void setConnected(bool net, bool connect, bool shCon, bool virus)
    {
        connected = connect;
        sheepCon = shCon;
        internet = net;
        virused = virus;
        resolveColor();

        for(int i = 0; i < 4; i++)
        {
            if(cons[i] != null)
            {
                forceResolveConnection(cons[i]);
                cons[i].forceResolveConnection(this);

                manager.resetVisited();
                // The walk from the neighbour skips this wire, and the walk below, started from
                // this wire, skips the neighbour. Together the two walks cover both sides of the
                // link.
                cons[i].connectionResolver(this, this);

                // The first walk leaves its marks behind, so they are cleared again before the
                // walk in the other direction.
                manager.resetVisited();
                this.connectionResolver(cons[i], cons[i]);
            }
        }
    }

    /// <summary>
    /// Links this wire to connectTo through the first free slot pair in a fixed order, reconciles
    /// flags across the new link, and reports whether a link was made. A virus on either side
    /// cancels the link, leaves every slot untouched, and calls clearVirused on
    /// WireManager.wireManager. The pairs are tried in this order: this 0 with other 1, this 1 with
    /// other 0, 0 with 0, 1 with 1, then the other's slots 2 and 3, and finally any free pair at
    /// all.
    /// </summary>
    public bool inerConnect(Wire connectTo)
    {
        if (virused || connectTo.virused) {
            WireManager.wireManager.clearVirused();
            return false; 
        }

        // Slot 0 against slot 1 already fits the chain pattern, so no reversal is needed and the
        // method returns straight away.
        if (cons[0] == null && connectTo.cons[1] == null) {
			cons[0] = connectTo;
			connectTo.cons[1] = this;

            // Both one-way merges run before the walks, so the two newly linked wires agree on
            // every true flag even when a walk is cut short by the depth cap or by visited marks.
            forceResolveConnection(connectTo);
            connectTo.forceResolveConnection(this);

            manager.resetVisited();
            connectTo.connectionResolver(this, this);

            manager.resetVisited();
            this.connectionResolver(connectTo, connectTo);

            return true;
		}

		if(cons[1] == null && connectTo.cons[0] == null) {
			cons[1] = connectTo;
            connectTo.cons[0] = this;

            forceResolveConnection(connectTo);
            connectTo.forceResolveConnection(this);

            manager.resetVisited();
            connectTo.connectionResolver(this, this);

            manager.resetVisited();
            this.connectionResolver(connectTo, connectTo);

            return true;
		}
		
		// Both wires use slot 0, which breaks the 0-against-1 pattern, so the chain on connectTo's
		// side is reversed. Example: chain A-B with A.cons[1]=B and B.cons[0]=A. Linking X to A
		// slot 0 to slot 0 gives A.cons = {X, B}. swapChainForward turns that into {B, X}, then
		// moves into B, which goes from {A, null} to {null, A}. Now X.cons[0]=A matches
		// A.cons[1]=X.
		if(cons[0] == null && connectTo.cons[0] == null) {
			cons[0] = connectTo;
			connectTo.cons[0] = this;
			cons[0].swapChainForward();

            forceResolveConnection(connectTo);
            connectTo.forceResolveConnection(this);

            manager.resetVisited();
            connectTo.connectionResolver(this, this);

            manager.resetVisited();
            this.connectionResolver(connectTo, connectTo);
		}

		else if(cons[1] == null && connectTo.cons[1] == null) {
			// Mirror case for two slot 1 ends. swapChainBackward reverses connectTo's chain by
			// moving through slot 1 after each swap.
			cons[1] = connectTo;
			connectTo.cons[1] = this;
			cons[1].swapChainBackward();

            forceResolveConnection(connectTo);
            connectTo.forceResolveConnection(this);

            manager.resetVisited();
            connectTo.connectionResolver(this, this);

            manager.resetVisited();
            this.connectionResolver(connectTo, connectTo);
        }

        else if(cons[0] == null && connectTo.cons[2] == null) {
			// From here connectTo takes the link in slot 2 or 3, so it becomes or stays a hub and
			// no reversal is done. These cases fall through to the final return of true.
			connectTo.cons[2] = this;
			cons[0] = connectTo;

            forceResolveConnection(connectTo);
            connectTo.forceResolveConnection(this);

            manager.resetVisited();
            connectTo.connectionResolver(this, this);

            manager.resetVisited();
            this.connectionResolver(connectTo, connectTo);
		}

		else if(cons[1] == null && connectTo.cons[2] == null) {
			connectTo.cons[2] = this;
			cons[1] = connectTo;

            forceResolveConnection(connectTo);
            connectTo.forceResolveConnection(this);

            manager.resetVisited();
            connectTo.connectionResolver(this, this);

            manager.resetVisited();
            this.connectionResolver(connectTo, connectTo);
		}

		else if(cons[1] == null && connectTo.cons[3] == null) {
			connectTo.cons[3] = this;
			cons[1] = connectTo;

            forceResolveConnection(connectTo);
            connectTo.forceResolveConnection(this);

            manager.resetVisited();
            connectTo.connectionResolver(this, this);

            manager.resetVisited();
            this.connectionResolver(connectTo, connectTo);
		}

		else if(cons[0] == null && connectTo.cons[3] == null) {
			connectTo.cons[3] = this;
			cons[0] = connectTo;

            forceResolveConnection(connectTo);
            connectTo.forceResolveConnection(this);

            manager.resetVisited();
            connectTo.connectionResolver(this, this);

            manager.resetVisited();
            this.connectionResolver(connectTo, connectTo);
		}

		else {
            // Last resort. It pairs any free slot on this wire with any free slot on connectTo,
            // scanning this wire's slots first. It returns false only when one of the two has no
            // free slot.
            for(int i = 0; i < cons.Length; i++) {
				for(int j = 0; j < connectTo.cons.Length; j++) {
                    if(cons[i] == null && connectTo.cons[j] == null) {
						connectTo.cons[j] = this;
						cons[i] = connectTo;

                        forceResolveConnection(connectTo);
                        connectTo.forceResolveConnection(this);

                        manager.resetVisited();
                        connectTo.connectionResolver(this, this);

                        manager.resetVisited();
                        this.connectionResolver(connectTo, connectTo);
                        return true;
					}
				}
			}
            return false;
		}
        // Reached after the 0-to-0, 1-to-1, slot 2 and slot 3 pairings, each of which made a link.
        return true;
	}

    /// <summary>
    /// Swaps this wire's slots 0 and 1, then continues into the new slot 1 (the old slot 0),
    /// reversing the chain in that direction. A hub swaps its own two slots and stops. The walk
    /// ends when the new slot 1 is empty. inerConnect uses it after a 1-to-1 link.
    /// </summary>
    void swapChainBackward()
    { //metoda koja mijenja poziciju u inner arrayu
        Wire tempSwitch = cons[0];
        
        cons[0] = cons[1];
        cons[1] = tempSwitch;

        if(getNumberOfCons() > 2)
            return;

        if(cons[1] != null)
            cons[1].swapChainBackward();
    }

    /// <summary>
    /// Same swap, but the walk continues into the new slot 0 (the old slot 1). inerConnect uses it
    /// after a 0-to-0 link.
    /// </summary>
    void swapChainForward()
    {
        Wire tempSwitch = cons[0];

        cons[0] = cons[1];
        cons[1] = tempSwitch;

        if(getNumberOfCons() > 2)
            return;

        if(cons[0] != null)
            cons[0].swapChainForward();
    }

    /// <summary>
    /// Stores the flag that canConnectMore returns. Called with no argument, it sets true.
    /// </summary>
    public void setCanConnect(bool canConnect = true)
    {
        this.canConnect = canConnect;
    }

    public bool canConnectMore()
    {
        return canConnect;
    }

    /// <summary>
    /// Unlinks con from this wire. The shapes are updated first, through newWireType, from the two
    /// current types. Then the first slot here that holds con is cleared, and con clears its own
    /// slot that points back. Flags such as internet are left as they are; recomputing them takes
    /// separate calls, such as resetAllConnections and the walks. With con null, newWireType does
    /// nothing, the first empty slot matches and stays null, and the back-call is skipped.
    /// </summary>
    public void removeConnection(Wire con, bool disconnect, InputControl.DIRECTION dir, bool hubRem)
    {
        newWireType(con, disconnect, dir, hubRem);

		for(int i = 0; i < cons.Length; i++)
        {
			if(cons[i] == con) {
				cons[i] = null;
				break;
			}
		}

        if(con != null)
			con.removeMe(this);
	}

    /// <summary>
    /// Stores the type only. Unlike changeType, it neither switches the shown mesh nor recolours
    /// it.
    /// </summary>
    public void changeWire(WireType type)
    {
        wireType = (int) type;
    }

    /// <summary>
    /// Clears one slot on this side only. slot must be 0 to 3.
    /// </summary>
    public void nullConnection(int slot)
    {
        cons[slot] = null;
    }


    /// <summary>
    /// Back-reference half of removeConnection. It clears only the first slot that holds con and
    /// leaves any later match in place.
    /// </summary>
    public void removeMe(Wire con)
    {
		for(int i = 0; i < cons.Length; i++)
        {
			if(cons[i] == con) {
				cons[i] = null;
				break;
			}
		}		
    }

    /// <summary>
    /// Counts filled slots, giving 0 to 4. A count of 2 marks a middle chain piece and a count
    /// above 2 marks a hub; the walk, virus and swap code use these tests.
    /// </summary>
    public int getNumberOfCons()
    {
        int count = 0;
        for(int i = 0; i < 4; i++)
        {
            if(cons[i] != null)
                count++;

        }
        return count;
    }

    /// <summary>
    /// Raw slot reads. init uses getCon1 and getCon0 to find a free end on its neighbour, and a
    /// null result means that slot is free.
    /// </summary>
    public Wire getCon0()
    {
        return cons[0];
    }

    public Wire getCon1()
    {
        return cons[1];
    }

    public Wire getCon2()
    {
        return cons[2];
    }

    public Wire getCon3()
    {
        return cons[3];
    }

    /// <summary>
    /// Returns a new list of the non-null neighbours in slot order 0 to 3. An unlinked wire gives
    /// an empty list, and changing the list does not change the links.
    /// </summary>
    public List<Wire> GetAllWires()
    {
        List<Wire> temp = new List<Wire>();

        foreach(Wire w in cons)
        {
            if(w != null)
            {
                temp.Add(w);
            }
        }

        return temp;
    }

    /// <summary>
    /// True when any slot holds con. Passing null gives true whenever any slot is empty.
    /// </summary>
    public bool isConnected(Wire con)
    {
        for(int i = 0; i < cons.Length; i++)
        {
            if(cons[i] == con)
                return true;

        }
        return false;
    }

    /// <summary>
    /// Clears internet, connected and sheepCon on this wire only and recolours its mesh, which ends
    /// up inactive. virused and the neighbours are untouched, so a later walk or merge from a
    /// neighbour can turn the flags back on.
    /// </summary>
    public void resetAllConnections()
    {
        connected = false;
        sheepCon = false;
        internet = false;
        resolveColor();
    }

    /// <summary>
    /// A wire counts as loose when its shape is one of the four half pieces. Every other shape,
    /// including turns, T pieces and Cross, counts as not loose.
    /// </summary>
    public bool isWireLoose()
    {
        WireType thisWT = (WireType)wireType;

        if(thisWT == WireType.HalfHorLeft || thisWT == WireType.HalfHorRight || thisWT == WireType.HalfVerBottom || thisWT == WireType.HalfVerTop)
            return true;

        return false;
    }

    /// <summary>
    /// Public access to the walk mark used by connectionResolver.
    /// </summary>
    public void resetVisited()
    {
        visited = false;
    }

    public bool getVisited()
    {
        return visited;
    }

    public void setVisited()
    {
        visited = true;
    }


    /// <summary>
    /// Reshapes this piece and con for the link between them. With disconnect false, only the first
    /// table runs, and it reshapes this piece alone. With disconnect true, the second table usually
    /// sets both pieces. Both types are read once on entry, so every later test compares the shapes
    /// as they were then, even after changeType has run. dir and hubRemove choose between paired
    /// results. A type pair with no branch below leaves both shapes as they are.
    /// </summary>
    void newWireType(Wire con, bool disconnect, InputControl.DIRECTION dir, bool hubRemove = false)
    {
		// With no neighbour there is nothing to reshape against.
		if(con == null)
			return;
		
		WireType thisWT = (WireType)wireType;
		WireType conWT = (WireType) con.wireType;

        // On disconnect, a T or Cross meeting a simpler piece, or a Cross meeting a T, hands the
        // call to con with the roles swapped, so the second table sees the T or Cross as con. For
        // a Cross, dir is flipped first: NORTH and SOUTH swap, and EAST and WEST swap. T pieces
        // pass dir unchanged. hubRemove is not passed on, so it is false in the handed-over call.
        // Two T pieces, two Cross pieces, or a T with a Cross as con stay here.
        if(disconnect)
        {
            #region disconnect na T or +, a oni ostaju zavezani
            if(thisWT == WireType.TRight || thisWT == WireType.TLeft || thisWT == WireType.TDown || thisWT == WireType.TUp || thisWT == WireType.Cross)
            {
                if((conWT != WireType.TRight && conWT != WireType.TUp && conWT != WireType.TDown && conWT != WireType.TLeft && conWT != WireType.Cross) || (thisWT == WireType.Cross && conWT != WireType.Cross))
                {
                    if(thisWT == WireType.Cross)
                    {
                        if(dir == InputControl.DIRECTION.NORTH)
                        {
                            dir = InputControl.DIRECTION.SOUTH;
                        }
                        else if(dir == InputControl.DIRECTION.SOUTH)
                        {
                            dir = InputControl.DIRECTION.NORTH;
                        }
                        else if(dir == InputControl.DIRECTION.WEST)
                        {
                            dir = InputControl.DIRECTION.EAST;
                        }
                        else if(dir == InputControl.DIRECTION.EAST)
                        {
                            dir = InputControl.DIRECTION.WEST;
                        }
                    }
                    con.newWireType(this, disconnect, dir);
                    return;
                }
            }
            #endregion
        }


        #region relativno ostavljanje odnosa u slučaju modifikacije soultrainerom.
        // First table, run in both modes. A straight piece takes con's type as its own. A turn
        // next to a matching half piece becomes a half piece. A Cross next to a half piece becomes
        // the T named after that half; for example, Cross with con HalfVerTop becomes TUp. On
        // disconnect the second table may set this piece again, because it tests the types read on
        // entry.
        if(thisWT == WireType.Hor || thisWT == WireType.Ver)
		{
			// Example: Hor with con TurnUp becomes TurnUp, copying the neighbour's shape exactly.
			changeType((int) conWT);
        }

		else if(thisWT == WireType.TurnUp)
        {
			if(conWT == WireType.HalfVerBottom) {
				changeType((int) WireType.HalfHorLeft);
			}
			else if(conWT == WireType.HalfHorRight) { 
				changeType((int) WireType.HalfVerTop);
			}
        }
        else if(thisWT == WireType.TurnDown)
        {
            if(conWT == WireType.HalfVerBottom)
            {
                changeType((int) WireType.HalfHorRight);
            }
            else if(conWT == WireType.HalfHorLeft)
            {
                changeType((int) WireType.HalfVerTop);
            }
        }
        else if(thisWT == WireType.TurnRight)
        {
            if(conWT == WireType.HalfVerTop)
            {
                changeType((int) WireType.HalfHorRight);
            }
            else if(conWT == WireType.HalfHorLeft)
            {
                changeType((int) WireType.HalfVerBottom);
            }
        }
        else if(thisWT == WireType.TurnLeft)
        {
            if(conWT == WireType.HalfVerTop)
            {
                changeType((int) WireType.HalfHorLeft);
            }
            else if(conWT == WireType.HalfHorRight)
            {
                changeType((int) WireType.HalfVerBottom);
            }
        }
		else if(thisWT == WireType.Cross) {
			if(conWT == WireType.HalfVerTop) {
				changeType((int) WireType.TUp);
			}
			else if(conWT == WireType.HalfHorRight) {
				changeType((int) WireType.TRight);
			}
			else if(conWT == WireType.HalfVerBottom) {
				changeType((int) WireType.TDown);
			}
			else if(conWT == WireType.HalfHorLeft) {
				changeType((int) WireType.TLeft);
			}
		}
        #endregion


        // Second table, disconnect only. It branches first on con's type as read on entry, then on
        // this piece's. In some cases where this piece is Ver or Hor, hubRemove swaps the two
        // results. Where the result varies with dir, a dir value that no branch names falls to the
        // last branch or leaves both shapes unchanged.
        if(disconnect)
        {
            #region reverse na wire priloz, ostavljeno zbog jasnoće.
            // Example: both pieces Ver, dir SOUTH, hubRemove false gives HalfVerBottom here and
            // HalfVerTop on con; with hubRemove true the two trade places. Any dir other than
            // SOUTH takes the opposite pair.
            if(conWT == WireType.Ver)
            {
                if(thisWT == WireType.Ver)
                {
                    if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        if(!hubRemove)
                        {
                            changeType((int) WireType.HalfVerBottom);
                            con.changeType((int) WireType.HalfVerTop);
                        }
                        else
                        {
                            changeType((int) WireType.HalfVerTop);
                            con.changeType((int) WireType.HalfVerBottom);
                        }
                    }
                    else
                    {
                        if(!hubRemove)
                        {
                            changeType((int) WireType.HalfVerTop);
                            con.changeType((int) WireType.HalfVerBottom);
                        }
                        else
                        {
                            changeType((int) WireType.HalfVerBottom);
                            con.changeType((int) WireType.HalfVerTop);
                        }
                    }
                }
                else if(thisWT == WireType.HalfVerTop)
                {
                    // This piece is already a half piece and keeps its type; only con is cut, to
                    // the same half type.
                    con.changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.HalfVerBottom)
                {
                    con.changeType((int) WireType.HalfVerBottom);
                }
                else if(thisWT == WireType.TurnDown)
                {
                    changeType((int) WireType.HalfHorRight);
                    con.changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.TurnUp)
                {
                    changeType((int) WireType.HalfHorLeft);
                    con.changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.TurnLeft)
                {
                    changeType((int) WireType.HalfHorLeft);
                    con.changeType((int) WireType.HalfVerBottom);
                }
                else if(thisWT == WireType.TurnRight)
                {
                    changeType((int) WireType.HalfHorRight);
                    con.changeType((int) WireType.HalfVerBottom);
                }
            }

            else if(conWT == WireType.Hor)
            {
                // Horizontal counterpart of the Ver case, with EAST in the place of SOUTH. Both
                // pieces Hor, dir EAST, hubRemove false gives HalfHorRight here and HalfHorLeft on
                // con.
                if(thisWT == WireType.Hor)
                {
                    if(dir == InputControl.DIRECTION.EAST)
                    {
                        if(!hubRemove)
                        {
                            changeType((int) WireType.HalfHorRight);
                            con.changeType((int) WireType.HalfHorLeft);
                        }
                        else
                        {
                            changeType((int) WireType.HalfHorLeft);
                            con.changeType((int) WireType.HalfHorRight);
                        }
                    }
                    else
                    {
                        if(!hubRemove)
                        {
                            changeType((int) WireType.HalfHorLeft);
                            con.changeType((int) WireType.HalfHorRight);
                        }
                        else
                        {
                            changeType((int) WireType.HalfHorRight);
                            con.changeType((int) WireType.HalfHorLeft);
                        }
                    }
                }
                else if(thisWT == WireType.HalfHorRight)
                {
                    con.changeType((int) WireType.HalfHorRight);
                }
                else if(thisWT == WireType.HalfHorLeft)
                {
                    con.changeType((int) WireType.HalfHorLeft);
                }
                else if(thisWT == WireType.TurnDown)
                {
                    changeType((int) WireType.HalfVerTop);
                    con.changeType((int) WireType.HalfHorRight);
                }
                else if(thisWT == WireType.TurnUp)
                {
                    changeType((int) WireType.HalfVerTop);
                    con.changeType((int) WireType.HalfHorLeft);
                }
                else if(thisWT == WireType.TurnLeft)
                {
                    changeType((int) WireType.HalfVerBottom);
                    con.changeType((int) WireType.HalfHorLeft);
                }
                else if(thisWT == WireType.TurnRight)
                {
                    changeType((int) WireType.HalfVerBottom);
                    con.changeType((int) WireType.HalfHorRight);
                }
            }

            else if(conWT == WireType.TurnUp)
            {
                // Turn neighbours are cut to half pieces. Example: con TurnUp with this piece Ver
                // gives HalfVerTop here and HalfHorLeft on con.
                if(thisWT == WireType.Ver)
                {
                    changeType((int) WireType.HalfVerTop);
                    con.changeType((int) WireType.HalfHorLeft);
                }
                else if(thisWT == WireType.HalfVerBottom)
                {
                    con.changeType((int) WireType.HalfHorLeft);
                }
                else if(thisWT == WireType.Hor)
                {
                    changeType((int) WireType.HalfHorLeft);
                    con.changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.HalfHorRight)
                {
                    con.changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.TurnRight)
                {
                    // For TurnRight against TurnUp, WEST and EAST give one pair and every other
                    // dir gives the other.
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.HalfVerTop);
                    }
                    else if(dir == InputControl.DIRECTION.EAST)
                    {
                        changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.HalfVerTop);
                    }
                    else
                    {
                        changeType((int) WireType.HalfHorRight);
                        con.changeType((int) WireType.HalfHorLeft);
                    }
                }
                else if(thisWT == WireType.TurnDown)
                {
                    // TurnDown against TurnUp: both pieces become HalfVerTop, whatever dir holds.
                    changeType((int) WireType.HalfVerTop);
                    con.changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.TurnLeft)
                {
                    changeType((int) WireType.HalfHorLeft);
                    con.changeType((int) WireType.HalfHorLeft);
                }
            }

            else if(conWT == WireType.TurnDown)
            {
                if(thisWT == WireType.Ver)
                {
                    changeType((int) WireType.HalfVerTop);
                    con.changeType((int) WireType.HalfHorRight);
                }
                else if(thisWT == WireType.HalfVerBottom)
                {
                    con.changeType((int) WireType.HalfHorRight);
                }
                else if(thisWT == WireType.Hor)
                {
                    changeType((int) WireType.HalfHorRight);
                    con.changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.HalfHorLeft)
                {
                    con.changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.TurnRight)
                {
                    changeType((int) WireType.HalfHorRight);
                    con.changeType((int) WireType.HalfHorRight);
                }
                else if(thisWT == WireType.TurnUp)
                {
                    changeType((int) WireType.HalfVerTop);
                    con.changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.TurnLeft)
                {
                    if(dir == InputControl.DIRECTION.EAST)
                    {
                        changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.HalfVerTop);
                    }
                    else if(dir == InputControl.DIRECTION.WEST)
                    {
                        changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.HalfVerTop);
                    }
                    else
                    {
                        changeType((int) WireType.HalfHorLeft);
                        con.changeType((int) WireType.HalfHorRight);
                    }
                }
            }

            else if(conWT == WireType.TurnLeft)
            {
                if(thisWT == WireType.Ver)
                {
                    changeType((int) WireType.HalfVerBottom);
                    con.changeType((int) WireType.HalfHorLeft);
                }
                else if(thisWT == WireType.HalfVerTop)
                {
                    con.changeType((int) WireType.HalfHorLeft);
                }
                else if(thisWT == WireType.Hor)
                {
                    changeType((int) WireType.HalfHorLeft);
                    con.changeType((int) WireType.HalfVerBottom);
                }
                else if(thisWT == WireType.HalfHorRight)
                {
                    con.changeType((int) WireType.HalfVerBottom);
                }
                else if(thisWT == WireType.TurnUp)
                {
                    changeType((int) WireType.HalfHorLeft);
                    con.changeType((int) WireType.HalfHorLeft);
                }
                else if(thisWT == WireType.TurnDown)
                {
                    if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        changeType((int) WireType.HalfHorRight);
                        con.changeType((int) WireType.HalfHorLeft);
                    }
                    else if(dir == InputControl.DIRECTION.NORTH)
                    {
                        changeType((int) WireType.HalfHorRight);
                        con.changeType((int) WireType.HalfHorLeft);
                    }
                    else
                    {
                        changeType((int) WireType.HalfVerTop);
                        con.changeType((int) WireType.HalfVerBottom);
                    }
                }
                else if(thisWT == WireType.TurnRight)
                {
                    changeType((int) WireType.HalfVerBottom);
                    con.changeType((int) WireType.HalfVerBottom);
                }
            }

            else if(conWT == WireType.TurnRight)
            {
                if(thisWT == WireType.Ver)
                {
                    changeType((int) WireType.HalfVerBottom);
                    con.changeType((int) WireType.HalfHorRight);
                }
                else if(thisWT == WireType.HalfVerTop)
                {
                    con.changeType((int) WireType.HalfHorRight);
                }
                else if(thisWT == WireType.Hor)
                {
                    changeType((int) WireType.HalfHorRight);
                    con.changeType((int) WireType.HalfVerBottom);
                }
                else if(thisWT == WireType.HalfHorLeft)
                {
                    con.changeType((int) WireType.HalfVerBottom);
                }
                else if(thisWT == WireType.TurnUp)
                {
                    if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        changeType((int) WireType.HalfHorLeft);
                        con.changeType((int) WireType.HalfHorRight);
                    }
                    else if(dir == InputControl.DIRECTION.NORTH)
                    {
                        changeType((int) WireType.HalfHorLeft);
                        con.changeType((int) WireType.HalfHorRight);
                    }
                    else
                    {
                        changeType((int) WireType.HalfVerTop);
                        con.changeType((int) WireType.HalfVerBottom);
                    }
                }
                else if(thisWT == WireType.TurnDown)
                {
                    changeType((int) WireType.HalfHorRight);
                    con.changeType((int) WireType.HalfHorRight);
                }
                else if(thisWT == WireType.TurnLeft)
                {
                    changeType((int) WireType.HalfVerBottom);
                    con.changeType((int) WireType.HalfVerBottom);
                }
            }

            else if(conWT == WireType.TLeft)
            {
                // A T neighbour loses one arm on the cut. Example: con TLeft with this piece
                // HalfHorRight changes only con, to Ver. Example: con TLeft with this piece Ver,
                // dir NORTH, hubRemove false gives HalfVerTop here and TurnLeft on con; with
                // hubRemove true it gives HalfVerBottom and TurnUp.
                if(thisWT == WireType.HalfHorRight)
                {
                    con.changeType((int) WireType.Ver);
                }
				else if(thisWT == WireType.Hor) {
					changeType((int) WireType.HalfHorLeft);
					con.changeType((int) WireType.Ver);
				}
                else if(thisWT == WireType.HalfVerBottom)
                {
                    con.changeType((int) WireType.TurnLeft);
                }
                else if(thisWT == WireType.Ver)
                {
                    // A dir other than NORTH or SOUTH falls to the last branch, which gives the
                    // same pair as SOUTH without hubRemove.
                    if(dir == InputControl.DIRECTION.NORTH)
                    {
                        if(!hubRemove)
                        {
                            changeType((int) WireType.HalfVerTop);
                            con.changeType((int) WireType.TurnLeft);
                        }
                        else
                        {
                            changeType((int) WireType.HalfVerBottom);
                            con.changeType((int) WireType.TurnUp);
                        }
                    }
                    else if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        if(!hubRemove)
                        {
                            changeType((int) WireType.HalfVerBottom);
                            con.changeType((int) WireType.TurnUp);
                        }
                        else
                        {
                            changeType((int) WireType.HalfVerTop);
                            con.changeType((int) WireType.TurnLeft);
                        }
                    }
                    else
                    {
                        changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.TurnUp);
                    }
                }
                else if(thisWT == WireType.HalfVerTop)
                {
                    con.changeType((int) WireType.TurnUp);
                }
                else if(thisWT == WireType.TurnRight)
                {
                    // WEST and EAST give HalfVerBottom here and Ver on con; NORTH and SOUTH give
                    // HalfHorRight and TurnLeft.
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.Ver);
                    }
                    else if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        changeType((int) WireType.HalfHorRight);
                        con.changeType((int) WireType.TurnLeft);
                    }
                    else if(dir == InputControl.DIRECTION.NORTH)
                    {
                        changeType((int) WireType.HalfHorRight);
                        con.changeType((int) WireType.TurnLeft);
                    }
                    else if(dir == InputControl.DIRECTION.EAST)
                    {
                        changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.Ver);
                    }
                }
                else if(thisWT == WireType.TurnDown)
                {
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        changeType((int) WireType.HalfVerTop);
                        con.changeType((int) WireType.Ver);
                    }
                    else if(dir == InputControl.DIRECTION.EAST)
                    {
                        changeType((int) WireType.HalfVerTop);
                        con.changeType((int) WireType.Ver);
                    }
                    else
                    {
                        changeType((int) WireType.HalfHorRight);
                        con.changeType((int) WireType.TurnUp);
                    }
                }
                else if(thisWT == WireType.TurnLeft)
                {
                    changeType((int) WireType.HalfHorLeft);
                    con.changeType((int) WireType.TurnLeft);
                }
                else if(thisWT == WireType.TurnUp) {
                    changeType((int)WireType.HalfHorLeft);
                    con.changeType((int)WireType.TurnUp);
                }
                else if(thisWT == WireType.Cross) {
                    changeType((int) WireType.TDown);
                    con.changeType((int) WireType.TurnUp);
                }
                else if(thisWT == WireType.TRight)
                {
                    // Two T pieces. dir picks the result, and a dir with no branch, such as WEST
                    // for TRight against TLeft, leaves both shapes unchanged.
                    if(dir == InputControl.DIRECTION.EAST)
                    {
                        changeType((int) WireType.Ver);
                        con.changeType((int) WireType.Ver);
                    }
                    else if(dir == InputControl.DIRECTION.NORTH)
                    {
                        changeType((int) WireType.TurnRight);
                        con.changeType((int) WireType.TurnUp);
                    }
                    else if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        changeType((int) WireType.TurnDown);
                        con.changeType((int) WireType.TurnLeft);
                    }
                }
                else if(thisWT == WireType.TLeft)
                {
                    if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        changeType((int) WireType.TurnUp);
                        con.changeType((int) WireType.TurnLeft);
                    }
                    else if(dir == InputControl.DIRECTION.NORTH)
                    {
                        changeType((int) WireType.TurnLeft);
                        con.changeType((int) WireType.TurnUp);
                    }
                }
                else if(thisWT == WireType.TUp)
                {
                    if(dir == InputControl.DIRECTION.NORTH)
                    {
                        con.changeType((int) WireType.TurnUp);
                        changeType((int) WireType.Hor);
                    }
                    else
                    {
                        con.changeType((int) WireType.Ver);
                        changeType((int) WireType.TurnUp);
                    }
                }
				else if(thisWT == WireType.TDown) {
					if(dir == InputControl.DIRECTION.EAST) {
						con.changeType((int)WireType.Ver);
						changeType((int)WireType.TurnLeft);
					}
					else {
						con.changeType((int)WireType.TurnLeft);
						changeType((int)WireType.Hor);
					}
				}
			}

            else if(conWT == WireType.TUp)
            {
                // Same pattern for a TUp neighbour. Example: this piece HalfVerBottom turns con
                // into Hor and keeps its own type.
                if(thisWT == WireType.HalfHorRight)
                {
                    con.changeType((int) WireType.TurnDown);
                }
				else if(thisWT == WireType.Hor) {
                    // Hor against TUp: WEST with hubRemove false gives TurnDown on con and
                    // HalfHorLeft here. hubRemove true alone, or a dir other than WEST alone,
                    // gives TurnUp and HalfHorRight. Both together give the first pair again.
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        if(!hubRemove)
                        {
                            con.changeType((int) WireType.TurnDown);
                            changeType((int) WireType.HalfHorLeft);
                        }
                        else
                        {
                            con.changeType((int) WireType.TurnUp);
                            changeType((int) WireType.HalfHorRight);
                        }
                    }
                    else
                    {
                        if(!hubRemove)
                        {
                            con.changeType((int) WireType.TurnUp);
                            changeType((int) WireType.HalfHorRight);
                        }
                        else
                        {
                            con.changeType((int) WireType.TurnDown);
                            changeType((int) WireType.HalfHorLeft);
                        }
                    }
				}
                else if(thisWT == WireType.HalfHorLeft)
                {
                    con.changeType((int) WireType.TurnUp);
                }
                else if(thisWT == WireType.HalfVerBottom)
                {
                    con.changeType((int) WireType.Hor);
                }
                else if(thisWT == WireType.Ver)
                {
					con.changeType((int)WireType.Hor);
					changeType((int)WireType.HalfVerTop);
				}
                else if(thisWT == WireType.TurnRight)
                {
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        con.changeType((int) WireType.TurnDown);
                        changeType((int) WireType.HalfVerBottom);
                    }
                    else if(dir == InputControl.DIRECTION.EAST)
                    {
                        con.changeType((int) WireType.TurnDown);
                        changeType((int) WireType.HalfVerBottom);
                    }
                    else
                    {
                        con.changeType((int) WireType.Hor);
                        changeType((int) WireType.HalfHorRight);
                    }
                }
                else if(thisWT == WireType.TurnUp)
                {
                    con.changeType((int) WireType.TurnUp);
                    changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.TurnLeft)
                {
                    if(dir == InputControl.DIRECTION.NORTH)
                    {
                        con.changeType((int) WireType.Hor);
                        changeType((int) WireType.HalfHorLeft);
                    }
                    else if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        con.changeType((int) WireType.Hor);
                        changeType((int) WireType.HalfHorLeft);
                    }
                    else
                    {
                        con.changeType((int) WireType.TurnUp);
                        changeType((int) WireType.HalfVerBottom);
                    }
                }
                else if(thisWT == WireType.TurnDown)
                {
                    con.changeType((int) WireType.TurnDown);
                    changeType((int) WireType.HalfVerTop);
                }
                else if(thisWT == WireType.TRight)
                {
                    if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        con.changeType((int) WireType.Hor);
                        changeType((int) WireType.TurnDown);
                    }
                    else
                    {
                        changeType((int) WireType.Ver);
                        con.changeType((int) WireType.TurnDown);
                    }
                }
                else if(thisWT == WireType.TLeft)
                {
                    if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        con.changeType((int) WireType.Hor);
                        changeType((int) WireType.TurnUp);
                    }
                    else
                    {
                        con.changeType((int) WireType.TurnUp);
                        changeType((int) WireType.Ver);
                    }
                }
				else if(thisWT == WireType.TDown) {
					// EAST and WEST each give a pair of turns; any other dir leaves both pieces
					// Hor.
					if(dir == InputControl.DIRECTION.EAST) {
						con.changeType((int)WireType.TurnDown);
						changeType((int)WireType.TurnLeft);
					}
					else if(dir == InputControl.DIRECTION.WEST) {
						con.changeType((int)WireType.TurnUp);
						changeType((int)WireType.TurnRight);
					}
					else {
						con.changeType((int)WireType.Hor);
						changeType((int)WireType.Hor);
					}
				}
				else if(thisWT == WireType.TUp) {
					// Only EAST and WEST are handled; any other dir leaves both pieces TUp.
					if(dir == InputControl.DIRECTION.EAST) {
						con.changeType((int)WireType.TurnDown);
						changeType((int)WireType.TurnUp);
					}
					else if(dir == InputControl.DIRECTION.WEST) {
						con.changeType((int)WireType.TurnUp);
						changeType((int)WireType.TurnDown);
					}
				}
			}

            else if(conWT == WireType.TRight)
            {
                // A TRight neighbour next to HalfHorLeft becomes Ver. When this piece is Hor, it
                // also becomes HalfHorRight.
                if(thisWT == WireType.HalfHorLeft)
                {
                    con.changeType((int) WireType.Ver);
                }
				else if(thisWT == WireType.Hor) {
					changeType((int)WireType.HalfHorRight);
					con.changeType((int)WireType.Ver);
				}
                else if(thisWT == WireType.HalfVerBottom)
                {
                    con.changeType((int) WireType.TurnRight);
                }
                else if(thisWT == WireType.Ver)
                {
                    if(dir == InputControl.DIRECTION.NORTH)
                    {
                        if(!hubRemove)
                        {
                            changeType((int) WireType.HalfVerTop);
                            con.changeType((int) WireType.TurnRight);
                        }
                        else
                        {
                            changeType((int) WireType.HalfVerBottom);
                            con.changeType((int) WireType.TurnDown);
                        }
                    }
                    else if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        if(!hubRemove)
                        {
                            changeType((int) WireType.HalfVerBottom);
                            con.changeType((int) WireType.TurnDown);
                        }
                        else
                        {
                            changeType((int) WireType.HalfVerTop);
                            con.changeType((int) WireType.TurnRight);
                        }
                    }
                    else
                    {
                        changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.TurnDown);
                    }
                }
                else if(thisWT == WireType.HalfVerTop)
                {
                    con.changeType((int) WireType.TurnDown);
                }
                else if(thisWT == WireType.TurnLeft)
                {
                    if(dir == InputControl.DIRECTION.NORTH)
                    {
                        changeType((int) WireType.HalfHorLeft);
                        con.changeType((int) WireType.TurnRight);
                    }
                    else if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        changeType((int) WireType.HalfHorLeft);
                        con.changeType((int) WireType.TurnRight);
                    }
                    else
                    {
                        changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.Ver);
                    }
                }
                else if(thisWT == WireType.TurnRight)
                {
                    changeType((int) WireType.HalfHorRight);
                    con.changeType((int) WireType.TurnRight);
                }
                else if(thisWT == WireType.TurnUp)
                {
                    if(dir == InputControl.DIRECTION.EAST)
                    {
                        changeType((int) WireType.HalfVerTop);
                        con.changeType((int) WireType.Ver);
                    }
                    else if(dir == InputControl.DIRECTION.WEST)
                    {
                        changeType((int) WireType.HalfVerTop);
                        con.changeType((int) WireType.Ver);
                    }
                    else
                    {
                        changeType((int) WireType.HalfHorLeft);
                        con.changeType((int) WireType.TurnDown);
                    }
                }
                else if(thisWT == WireType.TurnDown)
                {
                    changeType((int) WireType.HalfHorRight);
                    con.changeType((int) WireType.TurnDown);
                }
				else if(thisWT == WireType.Cross) {
					changeType((int) WireType.TDown);
					con.changeType((int) WireType.TurnDown);
				}
                else if(thisWT == WireType.TLeft)
                {
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        changeType((int) WireType.Ver);
                        con.changeType((int) WireType.Ver);
                    }
                    else if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        changeType((int) WireType.TurnUp);
                        con.changeType((int) WireType.TurnRight);
                    }
                    else if(dir == InputControl.DIRECTION.NORTH)
                    {
                        changeType((int) WireType.TurnLeft);
                        con.changeType((int) WireType.TurnDown);
                    }
                }
				else if(thisWT == WireType.TUp) {
					if(dir == InputControl.DIRECTION.NORTH) {
						changeType((int)WireType.Hor);
						con.changeType((int)WireType.TurnDown);
					}
					else {
						changeType((int)WireType.TurnDown);
						con.changeType((int)WireType.Ver);
					}
				}
				else if(thisWT == WireType.TDown) {
					if(dir == InputControl.DIRECTION.SOUTH) {
						changeType((int)WireType.Hor);
						con.changeType((int)WireType.TurnRight);
					}
					else {
						changeType((int)WireType.TurnRight);
						con.changeType((int)WireType.Ver);
					}
				}
                else if(thisWT == WireType.TRight)
                {
                    if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        changeType((int) WireType.TurnDown);
                        con.changeType((int) WireType.TurnRight);
                    }
                    else if(dir == InputControl.DIRECTION.NORTH)
                    {
                        changeType((int) WireType.TurnRight);
                        con.changeType((int) WireType.TurnDown);
                    }
                }
			}

            else if(conWT == WireType.TDown)
            {
                // A TDown neighbour next to HalfVerTop becomes Hor. When this piece is Ver, it
                // also becomes HalfVerBottom.
                if(thisWT == WireType.HalfHorRight)
                {
                    con.changeType((int) WireType.TurnRight);
                }
				else if(thisWT == WireType.Hor) {
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        if(!hubRemove)
                        {
                            con.changeType((int) WireType.TurnRight);
                            changeType((int) WireType.HalfHorLeft);
                        }
                        else
                        {
                            con.changeType((int) WireType.TurnLeft);
                            changeType((int) WireType.HalfHorRight);
                        }
                    }
                    else
                    {
                        if(!hubRemove)
                        {
                            con.changeType((int) WireType.TurnLeft);
                            changeType((int) WireType.HalfHorRight);
                        }
                        else
                        {
                            con.changeType((int) WireType.TurnRight);
                            changeType((int) WireType.HalfHorLeft);
                        }
                    }
				}
                else if(thisWT == WireType.HalfHorLeft)
                {
                    con.changeType((int) WireType.TurnLeft);
                }
                else if(thisWT == WireType.HalfVerTop)
                {
                    con.changeType((int) WireType.Hor);
                }
                else if(thisWT == WireType.Ver)
                {
                    con.changeType((int) WireType.Hor);
                    changeType((int) WireType.HalfVerBottom);
                }
                else if(thisWT == WireType.TurnDown)
                {
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        con.changeType((int) WireType.TurnRight);
                        changeType((int) WireType.HalfVerTop);
                    }
                    else if(dir == InputControl.DIRECTION.EAST)
                    {
                        con.changeType((int) WireType.TurnRight);
                        changeType((int) WireType.HalfVerTop);
                    }
                    else
                    {
                        con.changeType((int) WireType.Hor);
                        changeType((int) WireType.HalfHorRight);
                    }
                }
                else if(thisWT == WireType.TurnRight)
                {
                    con.changeType((int) WireType.TurnRight);
                    changeType((int) WireType.HalfVerBottom);
                }
                else if(thisWT == WireType.TurnUp)
                {
                    if(dir == InputControl.DIRECTION.SOUTH)
                    {
                        con.changeType((int) WireType.Hor);
                        changeType((int) WireType.HalfHorLeft);
                    }
                    else if(dir == InputControl.DIRECTION.NORTH)
                    {
                        con.changeType((int) WireType.Hor);
                        changeType((int) WireType.HalfHorLeft);
                    }
                    else
                    {
                        con.changeType((int) WireType.TurnLeft);
                        changeType((int) WireType.HalfVerTop);
                    }
                }
                else if(thisWT == WireType.TurnLeft)
                {
                    con.changeType((int) WireType.TurnLeft);
                    changeType((int) WireType.HalfVerBottom);
                }
                else if(thisWT == WireType.TRight)
                {
                    if(dir == InputControl.DIRECTION.EAST)
                    {
                        changeType((int) WireType.Ver);
                        con.changeType((int) WireType.TurnRight);
                    }
                    else
                    {
                        changeType((int) WireType.TurnRight);
                        con.changeType((int) WireType.Hor);
                    }
                }
                else if(thisWT == WireType.TUp)
                {
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        con.changeType((int) WireType.TurnLeft);
                        changeType((int) WireType.TurnDown);
                    }
                    else if(dir == InputControl.DIRECTION.EAST)
                    {
                        con.changeType((int) WireType.TurnRight);
                        changeType((int) WireType.TurnUp);
                    }
                    else
                    {
                        con.changeType((int) WireType.Hor);
                        changeType((int) WireType.Hor);
                    }
                }
                else if(thisWT == WireType.TLeft)
                {
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        con.changeType((int) WireType.TurnLeft);
                        changeType((int) WireType.Ver);
                    }
                    else
                    {
                        con.changeType((int) WireType.Hor);
                        changeType((int) WireType.TurnLeft);
                    }
                }
                else if(thisWT == WireType.TDown)
                {
                    // Only WEST and EAST are handled; any other dir leaves both pieces TDown.
                    if(dir == InputControl.DIRECTION.WEST)
                    {
                        con.changeType((int) WireType.TurnLeft);
                        changeType((int) WireType.TurnRight);
                    }
                    else if(dir == InputControl.DIRECTION.EAST)
                    {
                        con.changeType((int) WireType.TurnRight);
                        changeType((int) WireType.TurnLeft);
                    }
                }
            }

			else if(conWT == WireType.Cross) {
				// Whenever a branch below runs, con, a Cross, becomes one of the four T types. A
				// half piece here keeps its own type. Example: this piece HalfHorLeft turns con
				// into TLeft; this piece Hor with dir WEST makes con TRight and this piece
				// HalfHorLeft.
				if(thisWT == WireType.HalfHorLeft) {
                    con.changeType((int) WireType.TLeft);
				}
				else if(thisWT == WireType.HalfHorRight) {
                    con.changeType((int) WireType.TRight);
				}
				else if(thisWT == WireType.HalfVerBottom) {
                    con.changeType((int) WireType.TDown);
				}
				else if(thisWT == WireType.HalfVerTop) {
                    con.changeType((int) WireType.TUp);
				}
				else if(thisWT == WireType.Hor) {
                    if(dir == InputControl.DIRECTION.WEST) {
                        con.changeType((int) WireType.TRight);
                        changeType((int) WireType.HalfHorLeft);
                    }
                    else {
                        con.changeType((int) WireType.TLeft);
                        changeType((int) WireType.HalfHorRight);
                    }
				}
				else if(thisWT == WireType.Ver) {
					if(dir == InputControl.DIRECTION.SOUTH) {
                        con.changeType((int) WireType.TUp);
                        changeType((int) WireType.HalfVerBottom);
					}
					else {
                        con.changeType((int) WireType.TDown);
                        changeType((int) WireType.HalfVerTop);
					}
				}
				else if(thisWT == WireType.TurnRight) {
					// TurnRight against a Cross handles only WEST and NORTH; any other dir leaves
					// both shapes unchanged.
					if(dir == InputControl.DIRECTION.WEST) {
						changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.TRight);
					}
					else if(dir == InputControl.DIRECTION.NORTH) {
						changeType((int) WireType.HalfHorRight);
                        con.changeType((int) WireType.TDown);
					}
				}
				else if(thisWT == WireType.TurnDown) {
					if(dir == InputControl.DIRECTION.WEST) {
						changeType((int) WireType.HalfVerTop);
                        con.changeType((int) WireType.TRight);
					}
					else if(dir == InputControl.DIRECTION.SOUTH) {
						changeType((int) WireType.HalfHorRight);
                        con.changeType((int) WireType.TUp);
					}
				}
				else if(thisWT == WireType.TurnLeft) {
					if(dir == InputControl.DIRECTION.EAST) {
						changeType((int) WireType.HalfVerBottom);
                        con.changeType((int) WireType.TLeft);
					}
					else {
						changeType((int) WireType.HalfHorLeft);
                        con.changeType((int) WireType.TDown);
					}
				}
				else if(thisWT == WireType.TurnUp) {
					if(dir == InputControl.DIRECTION.EAST) {
						changeType((int) WireType.HalfVerTop);
                        con.changeType((int) WireType.TLeft);
					}
					else {
						changeType((int) WireType.HalfHorLeft);
                        con.changeType((int) WireType.TUp);
					}
				}
				else if(thisWT == WireType.Cross) {
					// Two Cross pieces each become a T. SOUTH gives TDown here and TUp on con, and
					// NORTH falls to the last branch, which gives TUp here and TDown on con.
					if(dir == InputControl.DIRECTION.SOUTH) {
						changeType((int) WireType.TDown);
                        con.changeType((int) WireType.TUp);
					}
					else if(dir == InputControl.DIRECTION.WEST) {
						changeType((int) WireType.TLeft);
                        con.changeType((int) WireType.TRight);
					}
					else if(dir == InputControl.DIRECTION.EAST) {
						changeType((int) WireType.TRight);
                        con.changeType((int) WireType.TLeft);
					}
					else {
						changeType((int) WireType.TUp);
                        con.changeType((int) WireType.TDown);
					}
				}
				else if(thisWT == WireType.TLeft) {
					if(dir == InputControl.DIRECTION.SOUTH) {
						changeType((int) WireType.TurnLeft);
                        con.changeType((int) WireType.TUp);
					}
					else if(dir == InputControl.DIRECTION.NORTH) {
						changeType((int) WireType.TurnUp);
                        con.changeType((int) WireType.TDown);
					}
					else if(dir == InputControl.DIRECTION.EAST) {
						changeType((int) WireType.Ver);
                        con.changeType((int) WireType.TLeft);
					}
				}
				else if(thisWT == WireType.TRight) {
					if(dir == InputControl.DIRECTION.SOUTH) {
						changeType((int) WireType.TurnRight);
                        con.changeType((int) WireType.TUp);
					}
					else if(dir == InputControl.DIRECTION.NORTH) {
						changeType((int) WireType.TurnDown);
                        con.changeType((int) WireType.TDown);
					}
					else if(dir == InputControl.DIRECTION.WEST) {
						changeType((int) WireType.Ver);
                        con.changeType((int) WireType.TRight);
					}
				}
				else if(thisWT == WireType.TUp) {
					if(dir == InputControl.DIRECTION.SOUTH) {
						changeType((int) WireType.Hor);
                        con.changeType((int) WireType.TUp);
					}
					else if(dir == InputControl.DIRECTION.EAST) {
						changeType((int) WireType.TurnDown);
                        con.changeType((int) WireType.TLeft);
					}
					else if(dir == InputControl.DIRECTION.WEST) {
						changeType((int) WireType.TurnUp);
                        con.changeType((int) WireType.TRight);
					}
				}
				else if(thisWT == WireType.TDown) {
					// NORTH and SOUTH give the same pair: Hor here and TDown on con.
					if(dir == InputControl.DIRECTION.SOUTH || dir == InputControl.DIRECTION.NORTH) {
						changeType((int) WireType.Hor);
                        con.changeType((int) WireType.TDown);
					}
					else if(dir == InputControl.DIRECTION.EAST) {
						changeType((int) WireType.TurnRight);
                        con.changeType((int) WireType.TLeft);
					}
					else if(dir == InputControl.DIRECTION.WEST) {
						changeType((int) WireType.TurnLeft);
                        con.changeType((int) WireType.TRight);
					}
				}
			}
            #endregion
        }


        return;
    }
    
    /// <summary>
    /// Shapes whose integer values, 0 to 14 in the order listed, are stored in wireType and used as
    /// indexes into wireObjects. Reordering or inserting values changes which mesh each shape
    /// shows. The type 0 that clean sets is HalfVerBottom.
    /// </summary>
    public enum WireType
    {
        HalfVerBottom,
        HalfHorRight,
        TurnRight,
        HalfVerTop,
        Ver,
        TurnDown,
        HalfHorLeft,
        TurnLeft,
        Hor,
        TurnUp,
        TLeft,
        TRight,
        TUp,
        TDown,
        Cross
    }
}
