/*
 * Builds a draw result of a target size from weighted goods, with rates out of 10000. Goods at
 * exactly 10000 are always included. The rest are filled by picking a random good and keeping it
 * with chance rate / 10000, so a 2500 rate wins a pick 25% of the time, and the same good can
 * appear more than once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 保证10连抽至少有*个
/// </summary>
public class LuckyDraw
{
    private int   _iCount;
    // 几率1、100%,概率物品
    private List<CGoodsData> _listOneGoods;
    // 几率2，几率物品
    private List<CGoodsData> _listMultiGoods;
    private List<CGoodsData> _listResult;
    private int _index;

    public LuckyDraw(int count, List<CGoodsData> list)
    {
        _iCount = count;
        AdapterData(list);
    }

    public List<CGoodsData> GetListGood()
    {
        // A count of zero or less, or no goods below rate 10000, gives null.
        if (_iCount <= 0)
        {
            return null;
        }

        if ( _listMultiGoods.Count <= 0)
        {
            return null;
        }

        _listResult = new List<CGoodsData>();

        //先添加100%的物品
        foreach (CGoodsData goods in _listOneGoods)
        {
            _listResult.Add(goods);
        }

        //在抽取剩余的物品
        bool canDraw = _listMultiGoods.Exists(g => g._iRate > 0);
        // Drawing stops at the target size and is skipped when no good has a positive rate; the
        // certain goods alone may already exceed the size.
        while (canDraw && _listResult.Count < _iCount)
        {
            int count = _listMultiGoods.Count;
            _index = Random.Range(0, count);
            CGoodsData goods = _RefreshItem(_listMultiGoods[_index]);
            if (goods != null)
            {
                _listResult.Add(goods);
            }
        }
        return _listResult;
    }

    private CGoodsData _RefreshItem(CGoodsData goods)
    {
        int index = Random.Range(0, 10000);
        if (index < goods._iRate)
        {
            return goods;
        }
        return null;
    }

    /// <summary>
    /// 数据整理,按中奖率分类
    /// </summary>
    private void AdapterData(List<CGoodsData> list)
    {
        _listOneGoods = new List<CGoodsData>();
        _listMultiGoods = new List<CGoodsData>();

        foreach (CGoodsData goodsInfo in list)
        {
            if (goodsInfo._iRate == 10000)
            {
                _listOneGoods.Add(goodsInfo);
            }
            else
            {
                _listMultiGoods.Add(goodsInfo);
            }
        }
    }
}
