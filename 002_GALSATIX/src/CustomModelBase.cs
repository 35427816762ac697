/*
 * Keeps a cache of game rooms for one custom PvP type, keyed by an integer index, and tracks the
 * lowest and highest indexes it covers. Add stores each room and can only raise maxIndex and
 * realMaxIndex. ResetMinIndex and ResetMaxIndex then drop entries more than 20 indexes below or at
 * least 20 above a current index, which keeps the cache bounded as that index moves. Rooms can be
 * fetched by index directly or by roomId through a linear scan. Clear returns every counter to
 * zero.
 */
using System.Collections.Generic;

public class CustomModelBase
{
    private ECustomPVP eCustomPvP;
    private Dictionary<int, GameRoom> dicIndex;
    public int requestMaxIndex;
    public CustomModelBase(ECustomPVP eType)
    {
        eCustomPvP = eType;
        dicIndex = new Dictionary<int, GameRoom>();
    }

    public int minIndex
    {
        get;
        private set;
    }

    public int maxIndex
    {
        get;
        private set;
    }

    /// <summary>
    /// Highest index added since the last Clear; unlike maxIndex, ResetMaxIndex never lowers it.
    /// </summary>
    public int realMaxIndex
    {
        get;
        private set;
    }

    public int RoomCount()
    {
        return dicIndex.Count;
    }

    public bool ContainsKey(int index)
    {
        return dicIndex.ContainsKey(index);
    }


    /// <summary>
    /// Returns half of maxIndex rounded up: maxIndex 7 gives 7/2+1 = 4, and maxIndex 8 gives 4.
    /// When maxIndex is zero or negative it returns -1.
    /// </summary>
    public int GetRoomCount()
    {
        if (maxIndex <= 0)
        {
            return -1;
        }
        int remainder = maxIndex % 2;
        if (remainder == 0)
        {
            return maxIndex / 2;
        }
        return (maxIndex / 2 + 1);
    }

    /// <summary>
    /// An entry already at the same index is overwritten rather than rejected, so the result is
    /// always true.
    /// </summary>
    public bool Add(int index, GameRoom room)
    {

        if (index > maxIndex)
        {
            maxIndex = index;
        }
        if (index > realMaxIndex)
        {
            realMaxIndex = index;
        }
        if (dicIndex.ContainsKey(index))
        {
            dicIndex[index] = room;
        }
        else
        {
            dicIndex.Add(index, room);
        }
        return true;
    }

    /// <summary>
    /// Checks every cached entry in turn and returns null when no room has this roomId.
    /// </summary>
    public GameRoom Get(int roomId)
    {
        foreach (var item in dicIndex)
        {
            if (item.Value.roomId == roomId)
            {
                return item.Value;
            }
        }
        return null;
    }

    public GameRoom GetByIndex(int index)
    {
        if (dicIndex.ContainsKey(index))
        {
            return dicIndex[index];
        }
        return null;
    }

    /// <summary>
    /// With curIndex 50 the floor becomes 30, and indexes from minIndex - 1 up to 29 are removed. A
    /// curIndex below 20 clamps the floor to 0.
    /// </summary>
    public void ResetMinIndex(int curIndex)
    {
        int index = curIndex - 20;
        if (index < 0)
        {
            index = 0;
        }
        for (int i = minIndex - 1, j = index; i < j; i++)
        {
            RemoveAt(i);
        }
        minIndex = index;
    }

    /// <summary>
    /// With curIndex 50, indexes 70 through maxIndex are removed and maxIndex is set to 69,
    /// whatever its earlier value.
    /// </summary>
    public void ResetMaxIndex(int curIndex)
    {
        int index = curIndex + 20;
        for (int i = index, j = maxIndex; i <= j; i++)
        {
            RemoveAt(i);
        }
        maxIndex = index - 1;
    }

    public void Clear()
    {
        dicIndex.Clear();
        minIndex = 0;
        maxIndex = 0;
        requestMaxIndex = 0;
        realMaxIndex = 0;
    }

    /// <summary>
    /// Replaces the stored room with the same roomId when one is found.
    /// </summary>
    public bool IsHave(GameRoom room)
    {
        // The index starts at -1 to mean no match, and the result is true only when the matching
        // entry's key is zero or more.
        int index = -1;
        foreach (var item in dicIndex)
        {
            if (item.Value.roomId == room.roomId)
            {
                index = item.Key;
                break;
            }
        }
        if (dicIndex.ContainsKey(index))
        {
            dicIndex[index] = room;
        }
        if (index >= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removing an absent index does nothing, so the reset loops can walk ranges that contain gaps.
    /// </summary>
    private void RemoveAt(int index)
    {
        if (dicIndex.ContainsKey(index))
        {
            dicIndex.Remove(index);
        }
    }
}
