/*
 * Turns mouse or touch input on a tile grid into game actions: drawing wires between tiles,
 * dragging hub, wifi and antivirus items from GUI elements onto tiles, and removing items or wire
 * chains with a double click or a long hold. Update drives everything. Each frame it raycasts from
 * the pointer to find the tile or GUI element under it, routes a press into wire mode or drag
 * mode, feeds held-button movement into getWireInput, and on release either places the dragged
 * item or resets the drag state. getWireInput asks the map for a tile path and hands each
 * consecutive pair to resolveWirePlacement, which either adds a link through the wire manager or
 * falls back to removeWire when the link collides with an existing wire. The mode, the drag
 * squares, the double-click timer and the long-hold countdown carry over between frames, and a
 * release clears the per-press fields so the next press starts fresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InputControl : MonoBehaviour
{
    // Set in Unity
    public bool isGameActive = true;

    // Changed throughout
    private bool _canPlaceWire = false;
    /// <summary>
    /// WireMode is the enum's first value, so a fresh component starts in wire mode. A press on a
    /// GUI draggable or a completed long hold switches to DragMode, and the release handling in
    /// Update sets it back.
    /// </summary>
    private MOUSE_ITERATION_MODE _currentMode;
    /// <summary>
    /// Seconds added up by Update since StartLongHoldDrag set this to zero; it only advances while
    /// _countDownWorking is true.
    /// </summary>
    private float _timeElapsed;

    //Should be changed
    public float squareSize = 5.12f;
    /// <summary>
    /// Largest gap in seconds between the recorded click time and a later press for that press to
    /// count as a double click. With 0.1, presses at 2.00 s and 2.08 s qualify, but presses at 2.00
    /// s and 2.15 s do not.
    /// </summary>
    public float doubleClickWaitTime = 0.1f;
    public Map gameMap;
    public LayerMask inputLayer;
    public LevelManager levelManager;

    public AudioClip placeTool;
    public AudioClip removeWireSound;
    public AudioClip toolGrabSound;
    public AudioClip plugInSound;

    //Wire deleting
    public AudioSource wireDragSound;


    //The prev and current squares for wire dragging
    private Transform currentSquare, prevSquare;

    /// <summary>
    /// Both manager references are read from static fields in Start and are used without null
    /// checks throughout, so every method here depends on Start having found them.
    /// </summary>
    private WireManager wireManager;
    private GameObjectManager objectManager;

    //The following should be set up in unity
    public GameObject inputIndicator;
    /// <summary>
    /// Z coordinate given to the input indicator while it follows the tile under the pointer; x and
    /// y are copied from that tile.
    /// </summary>
    public float inputIndDepth = 1f;

    /// <summary>
    /// Tile components of the previous and current squares for the drag step being processed;
    /// getWireInput reassigns them on every step.
    /// </summary>
    private TileControl tile0, tile1;
    /// <summary>
    /// Stays true until the first tile-to-tile step of a drag has been handled, because only that
    /// step may attach a snap at the start of the path. Every release sets it back to true.
    /// </summary>
    private bool placeFirst = true;
    private float clickTime = 0f;
    /// <summary>
    /// oneClick marks that a first click has been recorded at clickTime. A slow second click leaves
    /// it true and only moves clickTime forward; a completed double click clears it.
    /// </summary>
    private bool oneClick = false;

    public Vector2 startPos;
    /// <summary>
    /// Seconds a press must stay on the same tile before LongHoldDone picks up the item there.
    /// </summary>
    public float longHoldTime = 2f;
    private Collider curCollider = null;
    /// <summary>
    /// For a GUI drag this is the DraggableGUIElement's object, read back on release. For a long
    /// hold it first holds the pressed tile, which is compared with the tile under the pointer to
    /// cancel the countdown; LongHoldDone then replaces it with the draggable's object.
    /// </summary>
    private GameObject _curHoldingItem;
    /// <summary>
    /// Long-hold countdown flag. StartLongHoldDrag sets it; it is cleared when the hold completes,
    /// when the pointer leaves the tile during a wire-mode hold, or on release.
    /// </summary>
    private bool _countDownWorking;

    /// <summary>
    /// Shown on the grid tile under the pointer only during drag frames; Update hides it and the
    /// wifi marker at the start of every frame.
    /// </summary>
    public GameObject dragMarker;
    public GameObject wifiMarker;
    private bool isHeld = false;

    public ITEM_SELECTED itemSelected;
    private List<string> items = new List<string> { "Wire", "Hub", "Wifi", "AntiVirus", "Super wifi\n(not done)"};

    /// <summary>
    /// Raised by DoubleClickRemoveSound for a few frames; it is hidden from the inspector but
    /// public so other components can read it.
    /// </summary>
    [HideInInspector] public bool doubleClickRemoveSoundIsPlaying = false;

    public static InputControl instance;

    void Awake()
    {
        // Set in Awake so other components can reach this one from their own Start; if several
        // instances exist, the last one to wake is kept.
        instance = this;
    }


    // Use this for initialization
    void Start()
    {
        // Scaled once at startup, so the default 5.12 becomes about 5.48; a value changed in the
        // inspector during play is not scaled again.
        squareSize *= 1.071f;
        // Read in Start, which Unity runs after the Awake of every active object in the scene, so
        // the managers' static fields are available if they assign them in their own Awake.
        wireManager = WireManager.wireManager;
        objectManager = GameObjectManager.objectManager;
    }

    private void Update()
    {
        // Both markers are hidden every frame, before the game-active check. They stay visible
        // only on frames where the drag branch below turns them back on, and they disappear while
        // the game is inactive.
        wifiMarker.SetActive(false);

        dragMarker.GetComponent<Renderer>().enabled = false;

        if (!isGameActive)
        {
            return;
        }

        // The threshold is tested before time is added, so the hold completes on the first frame
        // after the total reaches longHoldTime. With 2 s and 0.5 s frames the totals go 0.5, 1.0,
        // 1.5 and 2.0, and LongHoldDone runs on the fifth frame after the press.
        if(_countDownWorking)
        {
            if (_timeElapsed >= longHoldTime)
            {
                LongHoldDone();
                _countDownWorking = false;
            }
            else
            {
                _timeElapsed += Time.deltaTime;
            }
        }

        //New Wire drag code
        if(Input.GetMouseButtonDown(0))
        {
            // Each new press turns wire drawing back on. Reaching an Internet object in
            // getWireInput turns it off for the rest of that press.
            _canPlaceWire = true;

            Transform curTile = getCurrentTileSelected();
            // Returning here also skips the held and release handling below for this frame.
            if (curTile == null) return; // no tile under touch
            TileControl curTileControl = curTile.GetComponent<TileControl>(); //get current tile
            Wire wire = null;
            SnappableObject curSnapObj = null;
            Vector2 pos = Vector2.zero;
            bool success = false;
            if (curTileControl != null)
            {
                // A press on a tile always starts in wire mode; a long hold may switch to drag
                // mode later.
                _currentMode = MOUSE_ITERATION_MODE.WireMode;
                MapNode.ObjectTypes curNode = gameMap.getObjectAt(curTileControl.x, curTileControl.y);
                SnappableObject objAtTile = objectManager.getObjectAt(new Vector2(curTileControl.x, curTileControl.y));
                bool removedObject = false;

                // A long hold is armed only when the object on the tile carries a
                // LongDraggableGUIElement, and the countdown follows the pressed tile itself.
                if (objAtTile != null)
                {
                    LongDraggableGUIElement longDraggableGui = objAtTile.gObject.GetComponent<LongDraggableGUIElement>();
                    if (longDraggableGui != null)
                    {
                        StartLongHoldDrag(curTile.gameObject);
                    }
                }

                // The first press only records its time. A later press within doubleClickWaitTime
                // of that time is a double click and clears oneClick; a slower one replaces the
                // recorded time and becomes the first click of a new pair. With 0.1 s, presses at
                // 5.00, 5.30 and 5.35 s give one double click, on the third press.
                if (!oneClick)
                {
                    oneClick = true;
                    clickTime = Time.time;
                }
                else
                {
                    if (Time.time - clickTime < doubleClickWaitTime)
                    {
                        oneClick = false;
                        if (curTileControl != null)
                        {
                            pos = new Vector2(curTileControl.x, curTileControl.y);
                            bool triggerSound = false;

                            // For a double click, a Wifi or Hub on the tile is taken off together
                            // with its wire links, the map cell is cleared when it matches the
                            // object's type, and the item goes back into the level's inventory
                            // count. A tile without an object instead loses its whole connected
                            // wire chain.
                            curSnapObj = objectManager.getObjectAt(pos);
                            if (curSnapObj != null)
                            {
                                Wifi tempFi = curSnapObj as Wifi;
                                Hub tempHub = curSnapObj as Hub;

                                if (tempFi != null)
                                {
                                    // removeWireAtTile detaches only the links that leave this
                                    // tile, so the rest of each neighbouring wire stays in place.
                                    removeWireAtTile(pos, curTileControl, out success);
                                    if (curNode == MapNode.ObjectTypes.WiFi)
                                    {
                                        gameMap.clearAt(curTileControl.x, curTileControl.y);
                                    }
                                    objectManager.removeObjectAt(pos);
                                    Destroy(tempFi.gameObject);
                                    levelManager.data.WifiCount++;
                                    triggerSound = true;
                                    
                                }

                                if (tempHub != null)
                                {
                                    removeWireAtTile(pos, curTileControl, out success);
                                    if (curNode == MapNode.ObjectTypes.Hub)
                                    {
                                        gameMap.clearAt(curTileControl.x, curTileControl.y);
                                    }
                                    // Antivirus hubs are counted separately, so this flag decides
                                    // which inventory count gets the item back.
                                    if (tempHub.antiVirus)
                                    {
                                        levelManager.data.AntiVirusHubCount++;
                                    }
                                    else
                                    {
                                        levelManager.data.HubCount++;
                                    }
                                    objectManager.removeObjectAt(pos);
                                    Destroy(tempHub.gameObject);
                                    triggerSound = true;
                                }

                                // Connection state is rebuilt after the object is gone, using the
                                // same four calls in the same order as LongHoldDone and
                                // resolveWirePlacement. The coroutine raises
                                // doubleClickRemoveSoundIsPlaying for a few frames while the grab
                                // sound plays.
                                if (triggerSound)
                                {
                                    objectManager.resetObjectConnection();
                                    wireManager.resetAllConnections();
                                    wireManager.addAllConnections();
                                    objectManager.checkForObjectConnections(true);
                                    StartCoroutine(DoubleClickRemoveSound());
                                    Singleton<AudioManager>.Instance.Play(toolGrabSound);
                                    
                                }
                            }
                            else
                            {
                                // Unlike removeWireAtTile, this removes every wire connected to
                                // the one on the tile. removedObject is true only if a wire was
                                // there, so double-clicking an empty tile plays no sound.
                                removeWiresAll(pos, curTileControl, out removedObject);
                                if (removedObject)
                                {
                                    StartCoroutine(DoubleClickRemoveSound());
                                    Singleton<AudioManager>.Instance.Play(removeWireSound);
                                }
                            }


                            _currentMode = MOUSE_ITERATION_MODE.WireMode;
                        }
                    }
                    else
                    {
                        clickTime = Time.time;
                    }
                }
            }
            else
            {
                // Anything hit that is not a tile is tried as a GUI element. A draggable starts
                // drag mode and takes one from its count, a click target gets OnClick and ends the
                // frame, and anything else falls back to wire mode.
                DraggableGUIElement draggableGuiElement = curTile.GetComponent<DraggableGUIElement>();
                SendMessageOnClick sendMessageOnClickElement = curTile.GetComponent<SendMessageOnClick>();
                if (draggableGuiElement != null) //if getting tile information failed, try to get gui element;
                {
                    _currentMode = MOUSE_ITERATION_MODE.DragMode;
                    draggableGuiElement.DragStarted(gameObject);
                    // The count taken here is given back by ManagePlacement if the drop fails.
                    draggableGuiElement.ChangeCount(-1);
                    _curHoldingItem = draggableGuiElement.gameObject;
                    itemSelected = draggableGuiElement.type;
                    Singleton<AudioManager>.Instance.Play(toolGrabSound);
                }
                else if(sendMessageOnClickElement != null)
                {
                    sendMessageOnClickElement.OnClick();
                    return;
                }
                else
                {
                    _currentMode = MOUSE_ITERATION_MODE.WireMode;
                }
            }
        }

        // While the button is held in wire mode, moving onto another object cancels a pending long
        // hold, and wires are drawn only when the selected item is WIRE. The return skips the drag
        // and release handling below.
        if(Input.GetMouseButton(0) && _currentMode == MOUSE_ITERATION_MODE.WireMode) //if dragging mouse and no dargable object is near
        {
            if(_countDownWorking)
            {
                Transform curTile = getCurrentTileSelected();
                if(curTile == null || curTile.gameObject != _curHoldingItem)
                {
                    _countDownWorking = false;
                }
            }
            if (itemSelected == ITEM_SELECTED.WIRE)
            {
                getWireInput();
            }
            return;
        }
        else if(Input.GetMouseButton(0) && _currentMode == MOUSE_ITERATION_MODE.DragMode) //if dragging a draggableGUIElement
        {
            // The drag marker snaps to the grid tile under the pointer, and the wifi marker also
            // shows only while a Wifi is being dragged. Off the grid, both stay hidden from the
            // start of the frame.
            Transform curTile = getCurrentTileSelected();
            if(curTile != null)
            {
                TileControl tileControl = curTile.GetComponent<TileControl>();
                if(tileControl != null)
                {
                    dragMarker.transform.position = curTile.position;
                    dragMarker.GetComponent<Renderer>().enabled = true;
                    wifiMarker.SetActive(itemSelected == ITEM_SELECTED.WIFI);
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Release clears every per-press field: the retry tile, the indicator, the countdown,
            // both drag squares and placeFirst, so the next press starts a new drag. Virus marks
            // are cleared and the drag sound stops whichever mode was active.
            prevValidTile = null;
            inputIndicator.SetActive(false);

            _countDownWorking = false;
            
            currentSquare = null;
            prevSquare = null;
            placeFirst = true;
            wireManager.clearVirused();

            wireDragSound.Stop();

            switch (_currentMode)
            {
                case MOUSE_ITERATION_MODE.WireMode:
                    break;
                case MOUSE_ITERATION_MODE.DragMode:
                    {
                        // _curHoldingItem must have been set by the press or the long hold that
                        // entered drag mode.
                        DraggableGUIElement draggableGuiElement = _curHoldingItem.GetComponent<DraggableGUIElement>();
                        draggableGuiElement.DragEnded();
                        bool placeSuccess = false;
                        Transform tileTransform = getCurrentTileSelected();
                        TileControl tileControl;
                        Wire wire = null;
                        // Dropping off the grid or onto something that is not a tile gives the
                        // item back to its GUI count and returns to wire mode.
                        if (tileTransform == null)
                        {
                            //Something went wrong, so reset values
                            itemSelected = ITEM_SELECTED.WIRE;
                            _currentMode = MOUSE_ITERATION_MODE.WireMode;
                            ManagePlacement(false, draggableGuiElement);
                            break;
                        }

                        tileControl = tileTransform.GetComponent<TileControl>();
                        if (tileControl == null)
                        {
                            //Something went wrong, so reset values
                            itemSelected = ITEM_SELECTED.WIRE;
                            _currentMode = MOUSE_ITERATION_MODE.WireMode;
                            ManagePlacement(false, draggableGuiElement);
                            break;
                        }

                        MapNode.ObjectTypes curNode =
                            gameMap.getObjectAt(tileControl.x, tileControl.y);
                        SnappableObject objAtTile =
                            objectManager.getObjectAt(new Vector2(tileControl.x, tileControl.y));
                        //Get if wire is loose
                        bool wireIsLoose = false;
                        // A loose wire lets an item be dropped on it whatever the map cell holds,
                        // as long as no object already stands there.
                        wire = wireManager.getWireAt(new Vector2(tileControl.x, tileControl.y));
                        if (wire != null)
                        {
                            wireIsLoose = wire.isWireLoose();
                        }

                        // A hub is placed on a loose wire, or on a map cell that is None or Wire,
                        // but never where an object already stands. Any wire on the tile is marked
                        // connected with the hub's flags and handed to the hub.
                        if (itemSelected == ITEM_SELECTED.HUB)
                        {
                            if (wireIsLoose && objAtTile == null)
                            {
                                levelManager.addItemAt(tileControl.x, tileControl.y, TileControl.Type.Hub,
                                    new Vector2(tileControl.transform.position.x,
                                                tileControl.transform.position.y), false);
                                objAtTile =
                                    objectManager.getObjectAt(new Vector2(tileControl.x, tileControl.y));
                                if (wire != null)
                                {
                                    // The new object is looked up again after addItemAt so that
                                    // its flags can be copied onto the wire already on the tile.
                                    wire.setConnected(objAtTile.givesInternet(),
                                                      true,
                                                      objAtTile.givesSheep(), objAtTile.givesVirus());
                                    (objAtTile as Hub).setWire(wire);
                                }
                                placeSuccess = true;
                                //Play Gadget sound
                                Singleton<AudioManager>.Instance.Play(placeTool);
                            }
                            else if (curNode == MapNode.ObjectTypes.None || curNode == MapNode.ObjectTypes.Wire)
                            {
                                if (objAtTile == null)
                                {
                                    levelManager.addItemAt(tileControl.x, tileControl.y,
                                                           TileControl.Type.Hub,
                                                           new Vector2(tileControl.transform.position.x,
                                                                       tileControl.transform.position.y), false);
                                    if (wire != null)
                                    {
                                        objAtTile =
                                            objectManager.getObjectAt(new Vector2(tileControl.x, tileControl.y));
                                        wire.setConnected(objAtTile.givesInternet(),
                                                          true,
                                                          objAtTile.givesSheep(), objAtTile.givesVirus());
                                        (objAtTile as Hub).setWire(wire);
                                    }
                                    placeSuccess = true;
                                    //Play Gadget sound
                                    Singleton<AudioManager>.Instance.Play(placeTool);
                                }
                            }
                        }
                        else if (itemSelected == ITEM_SELECTED.WIFI)
                        {
                            // Wifi is stricter than Hub: away from a loose wire it needs a None
                            // map cell, so it cannot be dropped onto a plain Wire cell.
                            if (wireIsLoose && objAtTile == null)
                            {
                                levelManager.addItemAt(tileControl.x, tileControl.y, TileControl.Type.WiFi,
                                    new Vector2(tileControl.transform.position.x,
                                                tileControl.transform.position.y), false);
                                objAtTile =
                                    objectManager.getObjectAt(new Vector2(tileControl.x, tileControl.y));
                                if (wire != null)
                                {
                                    wire.setConnected(objAtTile.givesInternet(),
                                                      true,
                                                      objAtTile.givesSheep(), objAtTile.givesVirus());
                                    // Only a Wifi dropped on a loose wire also stops that wire
                                    // from taking further connections.
                                    wire.setCanConnect(false);
                                    (objAtTile as Wifi).setWire(wire);
                                }
                                placeSuccess = true;
                                //Play Gadget sound
                                Singleton<AudioManager>.Instance.Play(placeTool);
                            }
                            else if (curNode == MapNode.ObjectTypes.None && objAtTile == null)
                            {
                                levelManager.addItemAt(tileControl.x, tileControl.y, TileControl.Type.WiFi,
                                    new Vector2(tileControl.transform.position.x,
                                                tileControl.transform.position.y), false);
                                if (wire != null)
                                {
                                    objAtTile =
                                        objectManager.getObjectAt(new Vector2(tileControl.x, tileControl.y));
                                    wire.setConnected(objAtTile.givesInternet(),
                                                      true,
                                                      objAtTile.givesSheep(), objAtTile.givesVirus());
                                    (objAtTile as Wifi).setWire(wire);
                                }
                                placeSuccess = true;
                                //Play Gadget sound
                                Singleton<AudioManager>.Instance.Play(placeTool);
                            }
                        }
                        else if (itemSelected == ITEM_SELECTED.ANTIVIRUS)
                        {
                            if (wireIsLoose && objAtTile == null)
                            {
                                // The antivirus item is built as a Hub with true as the last
                                // argument, where plain hubs pass false; its placement rules
                                // otherwise match the hub case.
                                levelManager.addItemAt(tileControl.x, tileControl.y, TileControl.Type.Hub,
                                    new Vector2(tileControl.transform.position.x,
                                                tileControl.transform.position.y), true);
                                objAtTile =
                                    objectManager.getObjectAt(new Vector2(tileControl.x, tileControl.y));
                                if (wire != null)
                                {
                                    wire.setConnected(objAtTile.givesInternet(),
                                                      true,
                                                      objAtTile.givesSheep(), objAtTile.givesVirus());
                                    (objAtTile as Hub).setWire(wire);
                                }
                                placeSuccess = true;
                                //Play Gadget sound
                                Singleton<AudioManager>.Instance.Play(placeTool);
                            }
                            else if (curNode == MapNode.ObjectTypes.None || curNode == MapNode.ObjectTypes.Wire)
                            {
                                if (objAtTile == null)
                                {
                                    levelManager.addItemAt(tileControl.x, tileControl.y,
                                                           TileControl.Type.Hub,
                                                           new Vector2(tileControl.transform.position.x,
                                                                       tileControl.transform.position.y), true);
                                    if (wire != null)
                                    {
                                        objAtTile =
                                            objectManager.getObjectAt(new Vector2(tileControl.x, tileControl.y));
                                        wire.setConnected(objAtTile.givesInternet(),
                                                          true,
                                                          objAtTile.givesSheep(), objAtTile.givesVirus());
                                        (objAtTile as Hub).setWire(wire);
                                    }
                                    placeSuccess = true;
                                    //Play Gadget sound
                                    Singleton<AudioManager>.Instance.Play(placeTool);
                                }
                            }
                        }

                        // A successful drop links the new item to its four neighbours. A failed
                        // one falls back to wire selection, and ManagePlacement then refunds the
                        // count.
                        if (placeSuccess && itemSelected != ITEM_SELECTED.WIRE)
                        {
                            getSnapOnPlace(tileControl.x, tileControl.y);
                        }
                        else if (!placeSuccess)
                        {
                            //Something went wrong, so reset values
                            itemSelected = ITEM_SELECTED.WIRE;
                            _currentMode = MOUSE_ITERATION_MODE.WireMode;
                        }

                        // Object connections are checked again whether or not anything was placed.
                        objectManager.checkForObjectConnections(true);
                        ManagePlacement(placeSuccess, draggableGuiElement);
                        break;
                    }
            }
            //reset mode
            _currentMode = MOUSE_ITERATION_MODE.WireMode;
        }

    }

    /// <summary>
    /// Removes the whole chain connected to the wire at pos and clears the map cell at the tile.
    /// success reports whether a wire was found; when none was, nothing changes.
    /// </summary>
    private void removeWiresAll(Vector2 pos, TileControl tile, out bool success)
    {
        //If wire at pos, remove
        Wire wire = wireManager.getWireAt(pos);
        if (wire != null)
        {
            wireManager.removeAllConnectedWires(wireManager.getWireAt(pos));
            gameMap.clearAt(tile.x, tile.y);
            success = true;
            return;
        }
        success = false;
    }

    /// <summary>
    /// Detaches the tile's wire from each wire it links to by calling removeWire with multiSnap
    /// true and dragRemove false. That lets the link go even when the tile's wire is not a half
    /// wire, and it stops the drag sound; the map cell is cleared afterwards. When the tile has no
    /// wire, success is false and nothing changes.
    /// </summary>
    private void removeWireAtTile(Vector2 pos, TileControl tile, out bool success)
    {
        //If wire at pos, remove
        Wire wire = wireManager.getWireAt(pos);
        if (wire != null)
        {
            var wires = wire.GetAllWires();
            foreach (Wire w in wires)
            {
                Vector2 wPos = wireManager.getWirePos(w);
                removeWire(pos, wPos, true, getDirection(pos, wPos), false);
            }
            gameMap.clearAt(tile.x, tile.y);
            success = true;
            return;
        }
        success = false;
    }

    /// <summary>
    /// Adjusts UI on succes
    /// </summary>
    /// <param name="placeSuccess"></param>
    /// <param name="draggableGuiElement"></param>
    void ManagePlacement(bool placeSuccess, DraggableGUIElement draggableGuiElement)
    {
        // On success the item stays placed and the selection returns to wire. On failure the GUI
        // element's count gets back the one taken when the drag started; a null element only skips
        // that refund.
        if (placeSuccess)
        {
            //Reset to wires
            itemSelected = ITEM_SELECTED.WIRE;
        }
        else if (draggableGuiElement != null)
        {
            draggableGuiElement.ChangeCount(1);
        }
    }

    /// <summary>
    /// select a specific item type
    /// </summary>
    /// <param name="_curType"></param>
    void SelectedType(ITEM_SELECTED _curType)
    {
        itemSelected = _curType;
    }

    /// <summary>
    /// Runs once when a long hold completes. It raycasts again, and if the object on the tile has a
    /// LongDraggableGUIElement it vibrates, starts dragging that element's draggable and switches
    /// to drag mode with its item selected. It then takes the Wifi or Hub off the tile with its
    /// wire links and rebuilds connections. Unlike the double-click path, it leaves levelManager's
    /// inventory counts unchanged; the item is later dropped through the drag-mode release code.
    /// </summary>
    void LongHoldDone()
    {
        Vector2 pos;

        Transform curTile = getCurrentTileSelected();
        if (curTile == null) return; // no tile under touch
        TileControl curTileControl = curTile.GetComponent<TileControl>(); //get current tile
        SnappableObject curSnapObj = null;
        bool success = false;
        if (curTileControl != null)
        {
            MapNode.ObjectTypes curNode = gameMap.getObjectAt(curTileControl.x, curTileControl.y);
            SnappableObject objAtTile = objectManager.getObjectAt(new Vector2(curTileControl.x, curTileControl.y));
            if (objAtTile != null)
            {
                LongDraggableGUIElement longDraggableGui = objAtTile.gObject.GetComponent<LongDraggableGUIElement>();
                // An object without the long-drag component ends the method before anything is
                // removed. An empty tile goes straight to the removal checks, which then find
                // nothing.
                if (longDraggableGui == null)
                {
                    return;
                }
                Singleton<AudioManager>.Instance.Play(toolGrabSound);
                Handheld.Vibrate();
                longDraggableGui.draggableGui.DragStarted(gameObject);
                _curHoldingItem = longDraggableGui.draggableGui.gameObject;
                _currentMode = MOUSE_ITERATION_MODE.DragMode;
                itemSelected = longDraggableGui.draggableGui.type;
            }

            pos = new Vector2(curTileControl.x, curTileControl.y);
            bool triggerSound = false;

            curSnapObj = objectManager.getObjectAt(pos);
            if (curSnapObj != null)
            {
                Wifi tempFi = curSnapObj as Wifi;
                Hub tempHub = curSnapObj as Hub;

                if (tempFi != null)
                {
                    removeWireAtTile(pos, curTileControl, out success);
                    if (curNode == MapNode.ObjectTypes.WiFi)
                    {
                        gameMap.clearAt(curTileControl.x, curTileControl.y);
                    }
                    objectManager.removeObjectAt(pos);
                    Destroy(tempFi.gameObject);
                    triggerSound = true;
                    
                }

                if (tempHub != null)
                {
                    removeWireAtTile(pos, curTileControl, out success);
                    if (curNode == MapNode.ObjectTypes.Hub)
                    {
                        gameMap.clearAt(curTileControl.x, curTileControl.y);
                    }

                    objectManager.removeObjectAt(pos);
                    Destroy(tempHub.gameObject);
                    triggerSound = true;
                }

                if (triggerSound)
                {
                    objectManager.resetObjectConnection();
                    wireManager.resetAllConnections();
                    wireManager.addAllConnections();
                    objectManager.checkForObjectConnections(true);
                }
            }
        }
    }

    /// <summary>
    /// Arms the countdown that Update advances. obj is the pressed tile, which held frames compare
    /// with the tile under the pointer.
    /// </summary>
    void StartLongHoldDrag(GameObject obj)
    {
        _timeElapsed = 0;
        _curHoldingItem = obj;
        _countDownWorking = true;
    }

    void removeOneItem(ITEM_SELECTED item) {
		switch (item) {
			case ITEM_SELECTED.WIRE:
				break;
			case ITEM_SELECTED.HUB:
				levelManager.data.HubCount -= 1;
				break;
			case ITEM_SELECTED.WIFI:
				levelManager.data.WifiCount -= 1;
				break;
			case ITEM_SELECTED.ANTIVIRUS:
				levelManager.data.AntiVirusHubCount -= 1;
				break;
			case ITEM_SELECTED.SUPER_WIFI:
				levelManager.data.SuperWifiCount -= 1;
				break;
			default:
				throw new ArgumentOutOfRangeException(item.ToString());
		}
	}

    /// <summary>
    /// Handles one frame of wire drawing and acts only when the pointer has moved onto a different
    /// tile while drawing is allowed. On the first tile of a press, that tile just becomes
    /// prevSquare. Each later move finds a map path from the new tile back to the previous one and
    /// resolves every step along it, adding snaps at the ends. forceSquares lets removeWire retry
    /// the step from a remembered tile; a normal call clears infLoopFix so that retry can happen
    /// again.
    /// </summary>
    void getWireInput(bool forceSquares = false, Transform pSquare = null)
    {
        currentSquare = getCurrentTileSelected();
        if (forceSquares)
        {
            prevSquare = pSquare;
        }
        else
        {
            infLoopFix = false;
        }
        if (currentSquare)
        {
            // The indicator follows whatever the pointer hits, at depth inputIndDepth, even when
            // no step is taken.
            inputIndicator.SetActive(true);
            inputIndicator.transform.position = new Vector3(currentSquare.position.x,
                                                            currentSquare.position.y, inputIndDepth);
        }

        if (currentSquare != prevSquare && currentSquare != null && _canPlaceWire)
        {
            if (prevSquare != null)
            {
                MapNode[] path = null;
                tile0 = prevSquare.GetComponent<TileControl>();
                tile1 = currentSquare.GetComponent<TileControl>();
                // A step involving something that is not a tile returns without updating
                // prevSquare.
                if (tile0 == null || tile1 == null) return;

                SnappableObject objAtTile0 = objectManager.getObjectAt(new Vector2(tile0.x, tile0.y));
                Wire wireAt0 = wireManager.getWireAt(new Vector2(tile0.x, tile0.y));
                // A drag only extends from a tile that already holds an object or a wire. Starting
                // on empty ground draws nothing, and prevSquare stays where it was.
                if (objAtTile0 == null && wireAt0 == null)
                {
                    return;
                }
                // The path is asked for from the current tile to the previous one, and lists its
                // nodes from the destination back, so path[0] is the previous tile. It holds a
                // single null when no route exists.
                path = gameMap.getPathAsArray(tile1.x, tile1.y, tile0.x, tile0.y);
                if (path != null)
                { 
                    Vector2 outPos = Vector2.zero;
                    SnappableObject snapObj = null;
                    bool placeWires = true;

                    SnappableObject prevObj = objectManager.getObjectAt(new Vector2(tile0.x, tile0.y));
                    SnappableObject curObj = objectManager.getObjectAt(new Vector2(tile1.x, tile1.y));

                    // Between two objects, getSnap adds no end snaps, but the steps along the path
                    // are still resolved.
                    if (prevObj != null && curObj != null)
                    {
                        placeWires = false;
                    }

                    // An exception from a path lookup, for example a path holding only null, ends
                    // this frame's step before prevSquare is updated, so the next move retries
                    // from the same previous square.
                    try
                    {
                        // Only the first step of a drag, with no object on path[0], asks getSnap
                        // for a neighbour in the direction of path[1] to attach the start to. The
                        // link is added only when path[0] has no wire yet.
                        if (placeFirst && placeWires && objectManager.getObjectAt(new Vector2(path[0].getX(), path[0].getY())) == null)
                        {
                            snapObj = getSnap(path[0].getX(), path[0].getY(),
                                              getDirection(new Vector2(path[0].getX(), path[0].getY()),
                                                           new Vector2(path[1].getX(), path[1].getY())),
                                              out outPos, true);
                        }
                    }
                    catch (Exception)
                    {
                        return;
                     }
                    if (snapObj != null &&
                        wireManager.getWireAt(new Vector2(path[0].getX(), path[0].getY())) == null)
                    {
                        resolveWirePlacement(outPos, new Vector2(path[0].getX(), path[0].getY()));
                    }

                    // Each consecutive pair is linked in order; for a path A, B, C, where A is the
                    // previous tile, this resolves A to B and then B to C. Reaching an Internet
                    // object stops the loop and turns off drawing until the next press, which also
                    // skips the end snap.
                    int i = 0;
                    for (; i < path.Length - 1; i++)
                    {
                        resolveWirePlacement(new Vector2(path[i].getX(), path[i].getY()),
                                             new Vector2(path[i + 1].getX(),
                                                         path[i + 1].getY()));
                        SnappableObject nextSnappableObject =
                            objectManager.getObjectAt(new Vector2(path[i + 1].getX(),
                                                                  path[i + 1].getY()));
                        if (nextSnappableObject is Internet)
                        {
                            placeWires = false;
                            _canPlaceWire = false;
                            wireDragSound.Stop();
                            break;
                        }
                    }
                    // After the loop, i is the index of the last node reached, which is the
                    // current tile when no Internet stopped the loop; getSnap looks beyond it in
                    // the direction of travel from path[i-1]. With a one-node path i is 0, so
                    // reading path[i-1] throws and the catch ends the frame.
                    if (placeWires)
                    {
                        snapObj = null;
                        try
                        {
                            snapObj = getSnap(path[i].getX(), path[i].getY(),
                                              getDirection(new Vector2(path[i - 1].getX(), path[i - 1].getY()),
                                                           new Vector2(path[i].getX(), path[i].getY())), out outPos, false);
                        }
                        catch (Exception)
                        {
                            return;
                        }
                        prevObj = objectManager.getObjectAt(new Vector2(path[i].getX(), path[i].getY()));
                        curObj = objectManager.getObjectAt(outPos);

                        // The end snap is dropped when both the last path tile and the snap
                        // position hold objects.
                        if (prevObj != null && curObj != null)
                        {
                            snapObj = null;
                        }
                        if (snapObj != null)
                        {
                            resolveWirePlacement(new Vector2(path[i].getX(), path[i].getY()), outPos);
                        }
                    }

                }

                placeFirst = false;
            }
            // On the first tile of a press prevSquare is null, so this assignment is all that
            // happens and the tile becomes the start of the drag.
            prevSquare = currentSquare;
        }
    }

    public enum MOUSE_ITERATION_MODE
    {
        WireMode,
        DragMode
    }

    /// <summary>
    /// getDirection returns only the four straight values.
    /// </summary>
    public enum DIRECTION
    {
        NORTH,
        SOUTH,
        WEST,
        EAST,
        SOUTHWEST,
        SOUTHEAST,
        NORTHWEST,
        NORTHEAST
    }

    /// <summary>
    /// Compares from with to, x first, so any horizontal difference wins. (3,4) to (2,4) is WEST,
    /// (3,4) to (4,5) is EAST, and (3,4) to (3,5) is NORTH. Equal positions fall through to SOUTH.
    /// </summary>
    DIRECTION getDirection(Vector2 from, Vector2 to)
    {
        float difX = from.x - to.x;
        float difY = from.y - to.y;
        if (difX > 0)
        {
            return DIRECTION.WEST;
        }
        if (difX < 0)
        {
            return DIRECTION.EAST;
        }
        if (difY < 0)
        {
            return DIRECTION.NORTH;
        }
        return DIRECTION.SOUTH;
    }

    /// <summary>
    /// Links a newly placed item at (x, y) to its four straight neighbours. The loops cover -1 to 1
    /// on both axes; the sum test drops the corners and the centre test drops the tile itself,
    /// leaving (x-1,y), (x,y-1), (x,y+1) and (x+1,y).
    /// </summary>
    void getSnapOnPlace(int x, int y)
    {
        Wire wire = null;
        SnappableObject snapObj = null;
        SnappableObject placedObject = objectManager.getObjectAt(new Vector2(x, y));
        Vector2 pos = Vector2.zero;
        for (int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                if (Mathf.Abs(i) + Mathf.Abs(j) < 2)
                {
                    if (i != 0 || j != 0)
                    {
                        pos = new Vector2(x + i, y + j);
                        wire = wireManager.getWireAt(pos);
                        snapObj = objectManager.getObjectAt(pos);

                        // A Wifi never links to a neighbouring Sheep, and a Sheep carrying virus
                        // links to a Hub only when that hub is antivirus.
                        if (placedObject is Wifi && snapObj is Sheep)
                        {
                            continue;
                        }

                        Sheep sheep = snapObj as Sheep;
                        Hub hub = placedObject as Hub;
                        if (sheep != null && hub != null)
                        {
                            if (sheep.virus && !hub.antiVirus)
                            {
                                continue;
                            }
                        }

                        // A neighbouring object is linked from the new item outward. snapPlace
                        // true makes a collision end quietly in removeWire instead of removing
                        // wires.
                        if (snapObj != null)
                        {
                            resolveWirePlacement(new Vector2(x, y), pos, false, true);
                        }

                        // A neighbouring wire is linked back toward the new item only if it is
                        // loose or sits under a multi-snap object. A neighbour with both an object
                        // and such a wire gets both calls.
                        if (wire != null)
                        {
                            bool multiSnap = false;
                            if (snapObj != null && snapObj.getMultiSnap())
                            {
                                multiSnap = true;
                            }

                            if (wire.isWireLoose() || multiSnap)
                            {
                                resolveWirePlacement(pos, new Vector2(x, y), false, true);
                            }
                        }

                    }
                }
            }
        }
    }

    //New Code
    //-------------------------------------------------------------------
    Transform getCurrentTileSelected()
    {
        // Casts from the main camera through the pointer for up to 1000 units and returns the
        // transform of the first collider hit, which may be a tile or a GUI element; callers tell
        // them apart by component. Null means nothing was hit.
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 1000f))
        {
            return hit.transform;
        }
        return null;
    }

    bool checkCollisionWall(int x, int y)
    {
        MapNode.ObjectTypes objectType = gameMap.getObjectAt(x, y);
        if (objectType == MapNode.ObjectTypes.Wall)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reports whether the wire at vector blocks a new link in direction; no wire means no block.
    /// Straight and turn wires block unless the tile's object allows multiple snaps, and a Cross
    /// always blocks. A half wire blocks only as the far end (start false), in these cases:
    /// HalfHorRight going WEST, HalfHorLeft going EAST, HalfVerBottom going NORTH and HalfVerTop
    /// going SOUTH. Every other combination returns false.
    /// </summary>
    bool checkCollisionWire(Vector2 vector, DIRECTION direction, bool start)
    {
        Wire tempWire = wireManager.getWireAt(vector);
        bool multiSnap = false;
        if (tempWire != null)
        {
            SnappableObject tempSnapOb = objectManager.getObjectAt(vector);
            Wire.WireType wireType = (Wire.WireType)tempWire.wireType;
            if (tempSnapOb != null && tempSnapOb.getMultiSnap())
            {
                multiSnap = true;
            }

            if (wireType == Wire.WireType.Ver)
            {
                if (!multiSnap)
                {
                    return true;
                }
                return false;
            }
            if (wireType == Wire.WireType.Hor)
            {
                if (!multiSnap)
                {
                    return true;
                }
                return false;
            }
            if (wireType == Wire.WireType.HalfHorRight && direction == DIRECTION.WEST && start == false)
            {
                return true;
            }
            if (wireType == Wire.WireType.HalfHorLeft && direction == DIRECTION.EAST && start == false)
            {
                return true;
            }
            if (wireType == Wire.WireType.HalfVerBottom && direction == DIRECTION.NORTH && start == false)
            {
                return true;
            }
            if (wireType == Wire.WireType.HalfVerTop && direction == DIRECTION.SOUTH && start == false)
            {
                return true;
            }
            if (wireType == Wire.WireType.TurnDown)
            {
                if (!multiSnap)
                {
                    return true;
                }
                return false;
            }
            if (wireType == Wire.WireType.TurnUp)
            {
                if (!multiSnap)
                {
                    return true;
                }
                return false;
            }
            if (wireType == Wire.WireType.TurnLeft)
            {
                if (!multiSnap)
                {
                    return true;
                }
                return false;
            }
            if (wireType == Wire.WireType.TurnRight)
            {
                if (!multiSnap)
                {
                    return true;
                }
                return false;
            }
            if (wireType == Wire.WireType.Cross)
            {
                return true;
            }
            if (wireType == Wire.WireType.TurnDown ||
                wireType == Wire.WireType.TurnLeft ||
                wireType == Wire.WireType.TurnRight ||
                wireType == Wire.WireType.TurnUp ||
                wireType == Wire.WireType.Ver ||
                wireType == Wire.WireType.Hor)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Tries to link the tile at pos0 to the tile at pos1. When neither end collides, a series of
    /// checks may end the attempt, replace an existing connection or remove a whole chain. It then
    /// asks wireManager.add to place the link and, if that succeeds, repeats once with the ends
    /// swapped. When either end collides, the step becomes a removal through removeWire, which
    /// snapPlace turns into no action.
    /// </summary>
    private void resolveWirePlacement(Vector2 pos0, Vector2 pos1, bool secondAttempt = false, bool snapPlace = false)
    {
        DIRECTION dir = getDirection(pos0, pos1);

        //Pointers to check pos0 and pos1 of any snappableobjects
        SnappableObject snapObject = null;
        // An end with no object counts as multi-snap.
        bool multiSnapObj0 = true;
        bool multiSnapObj1 = true;

        bool gives_internet = false;
        // snap_obj1 is first filled from pos0's givesSheep and may then be set by pos1's. It and
        // gives_internet only ever change from false to true across the two ends.
        bool snap_obj0 = false;
        bool snap_obj1 = false;
        bool gives_virus = false;

        //Placing wire
        if (!checkCollisionWire(pos0, dir, true) && !checkCollisionWire(pos1, dir, false))
        {
            //Check if I can place a wire, and if it wont remove it.
            Wire wire0 = wireManager.getWireAt(pos0);
            Wire wire1 = wireManager.getWireAt(pos1);
            // clearUnconnected runs when pos0 has no wire or has a connected one. A wire at pos0
            // that can take no more links ends the attempt here.
            if (wire0 == null)
            {
                wireManager.clearUnconnected();
            }
            else
            {
                if (wire0.connected)
                {
                    wireManager.clearUnconnected();
                }
                if (!wire0.canConnectMore())
                {
                    return;
                }
            }

            // When a Sheep at pos1 already has a wire and the pos0 wire is missing or connects to
            // neither a sheep nor a wifi, the sheep's old chain is removed, with the plug-in sound
            // a few frames later if the pos0 wire carries internet. Otherwise the pos0 chain is
            // removed instead, and placement carries on with what remains.
            if (objectManager.getObjectAt(pos1) is Sheep)
            {
                Sheep sheepObject = objectManager.getObjectAt(pos1) as Sheep;
                Wire wireClicked = wireManager.getWireAt(pos0);

                if(sheepObject.wire != null)
                {
                    if(wireClicked == null || (!wireManager.isConnectedToSheep(wireClicked, true) && !wireManager.isConnectedToWifi(wireClicked, true)))
                    {
                        if(wireClicked != null)
                        {
                            if (wireClicked.internet)
                            {
                                StartCoroutine(DoubleClickRemoveSound(true));
                            }
                        }
                        wireManager.removeAllConnectedWires(sheepObject.wire);
                    }
                    else if(wireClicked != null)
                    {
                        StartCoroutine(DoubleClickRemoveSound());
                        Singleton<AudioManager>.Instance.Play(removeWireSound);
                        wireManager.removeAllConnectedWires(wireClicked);
                    }
                }
            }

            // A wire at pos1 that can take no more links also ends the attempt.
            if (wire1 != null)
            {
                if (!wire1.canConnectMore())
                {
                    return;
                }
            }

            //Start checking obj 0.
            snapObject = objectManager.getObjectAt(pos0);
            // pos0's object supplies the starting flags: its multi-snap setting plus its sheep,
            // internet and virus flags.
            if (snapObject != null)
            {
                snap_obj0 = true;
                multiSnapObj0 = snapObject.getMultiSnap();
                snap_obj1 = snapObject.givesSheep();
                gives_internet = snapObject.givesInternet();
                gives_virus = snapObject.givesVirus();
            }

            //Start checking obj 1.
            snapObject = objectManager.getObjectAt(pos1);
            if (snapObject != null)
            {
                // The checks below run only when pos0 already has a wire, and each one may end the
                // attempt.
                if (wire0 != null)
                {
                    // A virused wire can only reach an antivirus Hub; any other target clears the
                    // virus marks and abandons the link.
                    if (wire0.virused)
                    {
                        Hub hub = snapObject as Hub;
                        bool antiVirus = false;
                        if (hub != null)
                        {
                            if (hub.antiVirus)
                            {
                                antiVirus = true;
                            }
                        }

                        if (!antiVirus)
                        {
                            wireManager.clearVirused();
                            return;
                        }

                    }
                    else if (snapObject.givesVirus())
                    {

                        // Reaching a virus source keeps the link only if the wire's network
                        // already includes an antivirus, checked first with the default second
                        // argument and then with false. Without one, the whole chain at pos0 is
                        // removed and connections are rebuilt; with one, the new link carries no
                        // virus.
                        bool toRemove = wireManager.isConnectedToAntiVirus(wire0);
                        if (!toRemove)
                        {
                            toRemove = wireManager.isConnectedToAntiVirus(wire0, false);
                        }

                        if (!toRemove)
                        {
                            wireDragSound.Stop();
                            Singleton<AudioManager>.Instance.Play(removeWireSound);
                            wireManager.removeAllConnectedWires(wireManager.getWireAt(pos0));
                            gameMap.clearAt((int)pos0.x, (int)pos0.y);
                            objectManager.resetObjectConnection();
                            wireManager.resetAllConnections();
                            wireManager.addAllConnections();
                            objectManager.checkForObjectConnections(true);
                            return;
                        }
                        else
                        {
                            gives_virus = false;
                        }
                    }
                    else if (snapObject is Internet)
                    {
                        // An Internet target ends the attempt by removing the pos0 chain when that
                        // chain already reaches internet. The remove sound plays only if the
                        // chain's Internet object is a different one from the target.
                        bool toRemove = wireManager.isConnectedToInternet(wire0);
                        if (!toRemove)
                        {
                            toRemove = wireManager.isConnectedToInternet(wire0, false);
                        }

                        if (toRemove)
                        {
                            wireDragSound.Stop();
                            Internet curInterObj = wireManager.getInternetObject(wire0);
                            if (curInterObj != (snapObject as Internet))
                            {
                                Singleton<AudioManager>.Instance.Play(removeWireSound);
                            }
                            wireManager.removeAllConnectedWires(wireManager.getWireAt(pos0));
                            gameMap.clearAt((int)pos0.x, (int)pos0.y);
                            objectManager.resetObjectConnection();
                            wireManager.resetAllConnections();
                            wireManager.addAllConnections();
                            objectManager.checkForObjectConnections(true);
                            return;
                        }
                    }
                    else if (snapObject is Wifi)
                    {
                        // A Wifi or Sheep target removes the pos0 chain and rebuilds connections
                        // when that chain already reaches a wifi or a sheep.
                        bool toRemove = wireManager.isConnectedToWifi(wire0);
                        if (!toRemove)
                        {
                            toRemove = wireManager.isConnectedToWifi(wire0, false);
                        }

                        bool toRemove1 = wireManager.isConnectedToSheep(wire0);
                        if (!toRemove1)
                        {
                            toRemove1 = wireManager.isConnectedToSheep(wire0, false);
                        }

                        if (toRemove || toRemove1)
                        {
                            wireDragSound.Stop();
                            Singleton<AudioManager>.Instance.Play(removeWireSound);
                            wireManager.removeAllConnectedWires(wireManager.getWireAt(pos0));
                            gameMap.clearAt((int)pos0.x, (int)pos0.y);
                            objectManager.resetObjectConnection();
                            wireManager.resetAllConnections();
                            wireManager.addAllConnections();
                            objectManager.checkForObjectConnections(true);
                            return;
                        }
                    }
                    else if (snapObject is Sheep)
                    {
                        bool toRemove = wireManager.isConnectedToSheep(wire0);
                        if (!toRemove)
                        {
                            toRemove = wireManager.isConnectedToSheep(wire0, false);
                        }

                        bool toRemove2 = wireManager.isConnectedToWifi(wire0);
                        if (!toRemove2)
                        {
                            toRemove2 = wireManager.isConnectedToWifi(wire0, false);
                        }

                        if (toRemove || toRemove2)
                        {
                            wireDragSound.Stop();
                            Singleton<AudioManager>.Instance.Play(removeWireSound);
                            wireManager.removeAllConnectedWires(wireManager.getWireAt(pos0));
                            gameMap.clearAt((int)pos0.x, (int)pos0.y);
                            objectManager.resetObjectConnection();
                            wireManager.resetAllConnections();
                            wireManager.addAllConnections();
                            objectManager.checkForObjectConnections(true);
                            return;
                        }
                    }
                }

                //Pointers to check pos0 and pos1 of any snappableobjects
                snap_obj0 = true;
                // Whenever pos1 has an object, snap_obj0 is also set to true and pos1's multi-snap
                // flag replaces the default. Sheep and internet flags are combined with pos0's,
                // while gives_virus keeps only pos0's value or the false set above.
                multiSnapObj1 = snapObject.getMultiSnap();
                if (!snap_obj1)
                {
                    snap_obj1 = snapObject.givesSheep();
                }
                if (!gives_internet)
                {
                    gives_internet = snapObject.givesInternet();
                }
            }

            //Check if space is available.
            SnappableObject tempObj0 = objectManager.getObjectAt(pos0);
            SnappableObject tempObj1 = objectManager.getObjectAt(pos1);
            Sheep tempSheep0 = tempObj0 as Sheep;
            Sheep tempSheep1 = tempObj1 as Sheep;
            Wifi tempWifi0 = tempObj0 as Wifi;
            Wifi tempWifi1 = tempObj1 as Wifi;
            // No link is made between two Sheep, or between a Wifi and a Sheep in either order.
            if ((tempSheep0 != null && tempSheep1 != null) || (tempWifi0 != null && tempSheep1 != null || tempWifi1 != null && tempSheep0 != null))
            {
                return;
            }

            //Place wire, only if possible.
            bool placedWire = false;
            // add receives pos0's wire as the source. Its bool result decides whether the reverse
            // link from pos1 back to pos0 is tried once; that call passes secondAttempt true, so
            // it cannot recurse again.
            placedWire = wireManager.add(pos1, dir, wire0, multiSnapObj0, multiSnapObj1, gives_internet, snap_obj0,
                                         snap_obj1, gives_virus);

            if (placedWire && !secondAttempt)
            {
                resolveWirePlacement(pos1, pos0, true, false);
            }
            objectManager.checkForObjectConnections(true);
        }
        else //If collision wire
        {
            // On a collision the step becomes a removal, using the multi-snap flag of pos0's
            // object, with dragRemove true so the drag sound plays while the button is held.
            snapObject = objectManager.getObjectAt(pos0);
            if (snapObject != null)
            {
                removeWire(pos0, pos1, snapObject.getMultiSnap(), dir, true, snapPlace);
            }
            else
            {
                removeWire(pos0, pos1, false, dir, true, snapPlace);
            }
        }
    }

    /// <summary>
    /// Remove a wire on the given positions
    /// </summary>
    /// <param name="pos0"></param>
    /// <param name="pos1"></param>
    /// <param name="multiSnap"></param>
    private void removeWire(Vector2 pos0, Vector2 pos1, bool multiSnap, DIRECTION dir, bool dragRemove=true, bool snapPlace = false)
    {
        // Snap placement never removes wires.
        if (snapPlace)
        {
            return;
        }

        // Unlinking needs wires on both tiles. If both exist but are not linked to each other, the
        // previous square is remembered in prevValidTile. If either is missing and a tile was
        // remembered, getWireInput runs again once with that tile as the previous square.
        Wire wire0 = wireManager.getWireAt(pos0);
        Wire wire1 = wireManager.getWireAt(pos1);
        if (wire0 != null && wire1 != null)
        {
            if (wire0.isConnected(wire1))
            {
                Wire.WireType type0 = (Wire.WireType)wire0.wireType;
                Wire.WireType type1 = (Wire.WireType)wire1.wireType;

                if (!multiSnap)
                {
                    if (type0 != Wire.WireType.HalfHorLeft && type0 != Wire.WireType.HalfHorRight &&
                        type0 != Wire.WireType.HalfVerBottom && type0 != Wire.WireType.HalfVerTop)
                    {
                        return;
                    }

                }

                SnappableObject obj0 = objectManager.getObjectAt(pos0);
                SnappableObject obj1 = objectManager.getObjectAt(pos1);
                Hub hub0 = obj0 as Hub;
                Hub hub1 = obj1 as Hub;

                // Two neighbouring hubs stay linked.
                if (hub0 != null && hub1 != null)
                {
                    return;
                }

                // During a drag, the drag sound starts if it is idle and the button is down; other
                // callers stop it.
                if (dragRemove)
                {
                    if (!wireDragSound.isPlaying && Input.GetMouseButton(0))
                    {
                        wireDragSound.Play();
                    }
                }
                else
                {
                    wireDragSound.Stop();
                }
                
                // Only reached when the two tiles hold wires that are connected to each other, and
                // not when both tiles hold hubs. Without a multi-snap object at pos0, pos0 must
                // also be a half wire (HalfHorLeft, HalfHorRight, HalfVerBottom or HalfVerTop), so
                // dragging back over a wire only unpicks it one tile at a time from its loose end.
                wireManager.removeWireAt(pos0, pos1, multiSnap, dir, false);
            }

            else
            {
                prevValidTile = prevSquare;
            }
        }

        else if (prevValidTile != null && !infLoopFix)
        {
            infLoopFix = true;
            Transform cachePrevValidTile = prevValidTile;
            prevValidTile = null;
            getWireInput(true, cachePrevValidTile);
        }
    }

    /// <summary>
    /// The last previous square found next to a wire it was not linked to. The retry in removeWire
    /// uses it up, and release clears it.
    /// </summary>
    Transform prevValidTile;
    bool infLoopFix = false;


    /// <summary>
    /// Gets the nearest wire in a specific direction
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="dir"></param>
    /// <returns></returns>
    Wire getWireNear(Vector2 pos, DIRECTION dir)
    {
        Wire wire = null;
        if (dir == DIRECTION.EAST)
        {
            wire = wireManager.getWireAt(new Vector2(pos.x - 1, pos.y));
        }
        else if (dir == DIRECTION.NORTH)
        {
            wire = wireManager.getWireAt(new Vector2(pos.x, pos.y - 1));
        }
        else if (dir == DIRECTION.SOUTH)
        {
            wire = wireManager.getWireAt(new Vector2(pos.x, pos.y + 1));
        }
        else if (dir == DIRECTION.WEST)
        {
            wire = wireManager.getWireAt(new Vector2(pos.x + 1, pos.y));
        }
        return wire;
    }

    bool isEmpty(int x, int y)
    {
        if (gameMap.getObjectAt(x, y) == MapNode.ObjectTypes.None)
        {
            return true;
        }
        return false;
    }
    private void InputStarted()
    {
        Transform curTile = getCurrentTileSelected();
        if (curTile == null) return; // no tile under touch
        curCollider = curTile.GetComponent<Collider>();

    }

    private void InputStill()
    {
        Transform curTile = getCurrentTileSelected();
        if (curTile == null) return; // no tile under touch

    }

    private void InputEnded()
    {
        if (curCollider != null)
        {
            curCollider.SendMessage("SetFollow", false);
        }
        curCollider = null;
    }
    /// <summary>
    /// Keeps doubleClickRemoveSoundIsPlaying true across three end-of-frame waits, so readers of
    /// the flag see it for those frames after a removal. With playConnectSound, the plug-in sound
    /// plays once the wait ends.
    /// </summary>
    private IEnumerator DoubleClickRemoveSound(bool playConnectSound=false)
    { 
        doubleClickRemoveSoundIsPlaying = true;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        doubleClickRemoveSoundIsPlaying = false;
        if (playConnectSound)
        {
            Singleton<AudioManager>.Instance.Play(plugInSound);
        }

    }

    /// <summary>
    /// Reports the flag that DoubleClickRemoveSound raises for a few frames.
    /// </summary>
    public bool isDoubleClikcRemovePlaying()
    {
        return doubleClickRemoveSoundIsPlaying;
    }
}
