/*
 * One reel column of the slot machine. items holds its tiles in display order; each RollCells call
 * rotates that order by one step and tweens the first seven tiles into their new slots. dicTile
 * keeps tiles by their creation index, so SetTileIcon reaches the same tile wherever it has
 * rolled.
 */
using UnityEngine;
using System.Collections.Generic;

public class Line : MonoBehaviour
{
    public int idx;
    public Tile[] items;
    public Dictionary<int, Tile> dicTile = new Dictionary<int, Tile>();

    //开始滚动
    public void RollCells(bool isLinear)
    {
        List<Tile> rollToEnd = new List<Tile>();
        int count = 0;
        int moveTo = 7;
        int totalSymbols = PayData.totalSymbols;

        int lastCell = PayData.totalCell - 1;

        // In down mode the last tile wraps to the front; with 8 cells the new order is old 7, 0,
        // 1, …, 6, and idx is renumbered 0 to 7.
        if (PayData.down)
        {
            for (var i = lastCell; i < PayData.totalCell; i++)
            {
                rollToEnd.Add(items[i]);

                items[i].idx = count++;
                items[i].MoveTo(0);

                int result = totalSymbols;
                if (idx == 0 || idx == 4)
                {
                    result--;
                }
            }

            for (int i = 0; i < lastCell; i++)
            {
                rollToEnd.Add(items[i]);
                items[i].idx = count++;
            }
        }
        else
        {
            // In up mode the first tile wraps to the end, and MoveTo(7) is called on it.
            for (var i = 1; i < PayData.totalCell; i++)
            {
                rollToEnd.Add(items[i]);
                items[i].idx = count++;
            }

            for (int i = 0; i < 1; i++)
            {
                rollToEnd.Add(items[i]);
                items[i].idx = count++;
                items[i].MoveTo(moveTo++);

                int result = totalSymbols;
                if (idx == 0 || idx == 4)
                {
                    result--;
                }
            }
        }

        items = rollToEnd.ToArray();
        for (int i = 0; i < 7; i++)
        {
            items[i].TweenMoveTo(i, isLinear);
        }
    }

    //设置最终停止图片
    public void SetTileIcon(int index, int icon)
    {
        // Skips indexes beyond the tiles created; the keys are the creation indexes 0 to totalCell
        // minus 1.
        if (dicTile.Count <= index)
        {
            return;
        }
        dicTile[index].SetTileType(icon);
    }
}
