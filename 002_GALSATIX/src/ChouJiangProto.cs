/*
 * Reply type that carries the list of items granted by a draw or container reward.
 */
using System.Collections.Generic;

public class ChouJiangProto : ResponseBase
{
    public List<AddItemInfo> listItem = new List<AddItemInfo>();
}
