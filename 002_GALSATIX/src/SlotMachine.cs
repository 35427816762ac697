/*
 * Builds and spins a three-column slot machine of Tile objects. Init creates the columns and their
 * tiles, and OnSetStopShow must supply the icons to land on before a spin. DoSpin then starts each
 * column rolling through repeated RollCells messages, with each column to the right rolling
 * longer. Input is locked for 1.6 seconds per spin, after which actionCall is invoked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlotMachine : MonoBehaviour
{
    public GameObject cellItemPrefab;
    private Transform[] lines;
    public Tile[] items;
    public bool isAuto;
    public System.Action actionCall;

    private Line[] lineList;


    private int totalLine = 3;
    private bool isInput = true;        //记录摇奖状态，控制按钮点击       
    private int totalSymbols;
    List<CarSecondProperty> _listStopShow;
    /// <summary>
    /// Roll counts for each column, matching RepeatAction's 8 + i * 3; OnSetEndShow uses them to
    /// work out which tile will stop in the result slot.
    /// </summary>
    private int[] _arrEndIndex = { 8, 11, 14 };
    /// <summary>
    /// For each column, the 1-based creation index of the tile now in the result slot; Init resets
    /// each entry to 4, which is tile index 3.
    /// </summary>
    private int[] _arrIndex;

    //initialize the lines
    public void Init(List<CarSecondProperty> list)
    {
        totalSymbols = PayData.totalSymbols;
        InitArena(list);
        isInput = true;
        _arrIndex = new[] { 4, 4, 4 };
    }

    //initialize area
    private void InitArena(List<CarSecondProperty> list)
    {
        if (lines != null && lines.Length > 0)
        {
            foreach (Transform line in lines)
            {
                if (line != null)
                {
                    Destroy(line.gameObject);
                }
            }
        }

        lines = new Transform[totalLine];
        lineList = new Line[totalLine];

        for (int i = 0; i < totalLine; i++)
        {
            GameObject baseLine = new GameObject();
            baseLine.name = "Base" + (i + 1).ToString("000");
            baseLine.transform.parent = transform;
            baseLine.transform.localScale = Vector3.one;
            baseLine.transform.localPosition = Vector3.zero;

            GameObject go = new GameObject();
            go.transform.parent = baseLine.transform;
            Line script = go.AddComponent<Line>();
            script.idx = i;

            Transform go_tr = go.transform;
            lines[i] = go_tr;
            go_tr.parent = baseLine.transform;
            // Columns sit 80 units apart, at x -80, 0 and 80.
            go_tr.localPosition = new Vector3(-80 + i * 80, 0, 0);
            go_tr.localScale = Vector3.one;
            go.name = "Line" + (i + 1).ToString("000");

            script.items = new Tile[PayData.totalCell];

            // Falls back to icon 0 when the list has fewer entries than there are columns.
            int defaultEndIndex = 0;
            if (list.Count > i)
            {
                defaultEndIndex = (int)list[i].eCarSecondProperty;
            }

            for (int j = 0; j < PayData.totalCell; j++)
            {
                GameObject tile = Instantiate(cellItemPrefab);
                tile.name = "Tile" + (j + 1).ToString("000");

                Transform tileTransform = tile.transform;
                Tile tileScript = tile.GetComponent<Tile>();
                tileScript.slotMachine = this;

                // The tile at index 3 sits at y 0, the result slot, and shows the default icon;
                // the tile whose index equals that icon takes icon 3 instead, so each icon appears
                // once per column. Example: a default of 5 gives tile 3 icon 5 and tile 5 icon 3.
                if (j == 3 || defaultEndIndex == j)
                {
                    if (j == 3)
                    {
                        tileScript.SetTileType(defaultEndIndex);
                    }
                    if (defaultEndIndex == j)
                    {
                        tileScript.SetTileType(3);
                    }
                }
                else
                {
                    tileScript.SetTileType(j);
                }

                tileScript.lineScript = script;
                script.items[j] = tileScript;
                script.dicTile.Add(j, tileScript);
                tileScript.idx = j;

                tileTransform.parent = go_tr;
                // Tiles stack 90 units apart, from y 270 down to y -360, with tile 3 at y 0.
                tileTransform.localPosition = new Vector3(0, 270 - j * 90, 0);
                tileTransform.localScale = Vector3.one;
                tileTransform.localRotation = Quaternion.identity;
            }

            script.idx = i;
            lineList[i] = script;
        }

        items = GetComponentsInChildren<Tile>();
    }

    public void OnSetStopShow(List<CarSecondProperty> list)
    {
        _listStopShow = list;
    }

    //滚动
    public void DoSpin()
    {
        if (isAuto)
            return;

        Spin();

        //音效：齿轮
        Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_slot);
    }

    private void Spin()
    {
        if (!isInput)
            return;

        DoRoll();
    }

    //开始滚动
    private void DoRoll()
    {
        OnSetEndShow();

        for (int i = 0; i < totalLine; i++)
        {
            Transform line = lines[i];

            // Column i rolls 8 + 3i times at 0.1 s intervals, giving 8, 11 and 14 rolls; the last
            // roll is non-linear.
            StartCoroutine(RepeatAction(.1f, 8 + i * 3, () =>
            {
                line.SendMessage("RollCells", true, SendMessageOptions.DontRequireReceiver);
            }
            , () =>
            {
            }
            , () =>
            {
                line.SendMessage("RollCells", false, SendMessageOptions.DontRequireReceiver);
            }));
        }

        // Input is locked until 1.6 s later; the third column's last roll starts 1.3 s in.
        isInput = false;

        StartCoroutine(DelayAction(1.6f, () =>
        {
            isInput = true;
            FindMatch();
        }));
    }

    //计数dTime秒后调用callback
    private IEnumerator DelayAction(float dTime, System.Action callback)
    {
        yield return new WaitForSeconds(dTime);
        callback();
    }

    //count >1 执行callback1，否则执行callback3
    //剩余次数为1时执行callback2
    private IEnumerator RepeatAction(float dTime, int count, System.Action callback1, System.Action callback2, System.Action callback3)
    {
        // Trace for count 8: callback1 runs on counts 8 down to 2 (seven times), callback2 runs
        // right after the seventh, and callback3 runs on the eighth and last call, with dTime
        // between calls.
        if (count > 1)
        {
            callback1();
        }
        else
        {
            callback3();
        }

        if (--count > 0)
        {
            if (count == 1)
            {
                callback2();
            }
            yield return new WaitForSeconds(dTime);
            // Each repeat starts a new coroutine rather than looping, and the chain ends once
            // count reaches 0.
            StartCoroutine(RepeatAction(dTime, count, callback1, callback2, callback3));
        }
    }

    //获取滚动停止时y在某个区间的图片
    private void FindMatch()
    {
        List<int> index = new List<int>();
        for (int i = 0; i < lines.Length; i++)
        {
            Line line = lines[i].GetComponent<Line>();
            for (int j = 0; j < line.items.Length; j++)
            {
                float pos = line.items[j].transform.localPosition.y;
                if (pos <= 10 && pos >= -30)
                {
                    index.Add(line.items[j].GetTileType());
                }
            }
        }

        // actionCall runs after each spin's 1.6 s delay.
        if (actionCall != null)
        {
            actionCall();
        }
    }

    private void OnSetEndShow()
    {
        // Example from the start value 4: column 0 gives 4 - 8 = -4, which wraps to 4 (tile 3);
        // column 1 gives 4 - 11 = -7, which wraps to 1 (tile 0); column 2 gives 4 - 14 = -10,
        // which wraps to 6 (tile 5).
        for (int i = 0; i < 3; i++)
        {
            _arrIndex[i] -= _arrEndIndex[i];
            _arrIndex[i] = GetEndIndex(_arrIndex[i]);
        }

        for (int i = 0, length = lineList.Length; i < length; i++)
        {
            // Needs OnSetStopShow to have been called first with at least three entries, because
            // _listStopShow is indexed per column.
            lineList[i].SetTileIcon(_arrIndex[i] - 1, (int)_listStopShow[i].eCarSecondProperty);
        }
    }

    private int GetEndIndex(int arr)
    {
        // Wraps the value into 1 to 8 for the 8 tiles per column, with 0 mapping to 8 so the value
        // stays 1-based.
        while (arr < 0)
        {
            arr += 8;
        }

        if (arr == 0)
        {
            arr = 8;
        }

        return arr;
    }
    private static System.Action adi;
}
