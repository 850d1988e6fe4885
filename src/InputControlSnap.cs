using UnityEngine;

public partial class InputControl
{
    /// <summary>
    /// outPos is the cell beside (x, y) in direction dir. Returns the object there when it is
    /// snappable and that cell takes a wire from this side, else null. Nothing is placed here.
    /// </summary>
    SnappableObject getSnap(int x, int y, DIRECTION dir, out Vector2 outPos, bool start)
    {
        outPos = new Vector2(x, y);
        if (dir == DIRECTION.NORTH)
        {
            outPos.y++;
        }
        else if (dir == DIRECTION.SOUTH)
        {
            outPos.y--;
        }
        else if (dir == DIRECTION.WEST)
        {
            outPos.x--;
        }
        else if (dir == DIRECTION.EAST)
        {
            outPos.x++;
        }

        SnappableObject obj = objectManager.getObjectAt(outPos);
        if (obj != null && obj.getSnappable() && !checkCollisionWire(outPos, dir, start))
        {
            return obj;
        }
        return null;
    }
}
