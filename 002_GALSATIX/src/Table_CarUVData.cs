/*
 * Describes one decal placement row: slot type, image path prefix, where the decal sits in its
 * box, render queue, render rect, and paired lists of source offsets and destination rects. The
 * class does not derive from Table_DataBase, so it keeps the default ToString.
 */
using System.Collections.Generic;
using UnityEngine;

public class Table_CarUVData
{
    public int              _iId { get; set; }                      // id
    public string           _strDebug { get; set; }                 // 注释
    public int              _iSlotType { get; set; }			        // 贴花类型  相应的枚举定义在common里
    public string           _strFilePrefix { get; set; }            // 图片的路径信息
    public Rect             _rectBoxUV { get; set; }                // 贴花在盒子里放置的位置     

    /// <summary>
    /// This list and the one below have no initializer and start null, so whoever loads the row
    /// must assign them before they are read.
    /// </summary>
    public List<Vector2>    _vec2SourceTexNormalizedOffsetList { get; set; }                        // 原图的贴花偏移信息列表
    public List<Rect>       _rectDestTexNormalizedList { get; set; }                                // 生成图的贴花位置信息列表
    public int              _iRenderQueue { get; set; }                                             // 渲染层级
    // 贴花渲染的位置和大小，在贴花层的大小对应的贴花位置
    public Rect             _renderRect { get; set; }
}
