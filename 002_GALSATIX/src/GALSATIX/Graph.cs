/*
 * Enumerates every simple path from vertex 0 to the last vertex of a directed graph and logs them.
 * GetAllPaths runs an iterative depth-first search using a stack, a per-vertex mark for vertices
 * on the stack, and a private copy of EdgeData whose values mark edges already followed.
 * TrySetValue and TryGetValue are the linear-scan edge lookups it relies on.
 */
namespace GALSATIX
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	/// <summary>
	/// 保存所有路径
	/// </summary>
	public class Graph : MonoBehaviour
	{
		public int VertexCount;
		/// <summary>
		/// Only key presence matters to the search: an edge from a to b is found only under key (a,
		/// b), and GetAllPaths never reads or changes the stored value.
		/// </summary>
		public Dictionary<KeyValuePair<int, int>, int> EdgeData =new Dictionary<KeyValuePair<int, int>, int>();

		public Graph (int vetexCount)
		{
			VertexCount = vetexCount;
		}

		// 获取所有路径
		// [注意]此方法不是原始算法的DepthFirstPaths方法,目的是为了得到从0到15的路径
		public List<List<int>> GetAllPaths ()
		{
			List<List<int>> allFromOX = new List<List<int>>();

			Stack<int> stack = new Stack<int>();
			List<int>  path = new List<int>();
			// Marks vertices on the current stack so no recorded path repeats one; VertexCount
			// must be at least 1, because index 0 is set unconditionally.
			int[] isAccessed = new int[VertexCount];
			Dictionary<KeyValuePair<int, int>, int> edgeData = new Dictionary<KeyValuePair<int, int>, int>();

			// 0未被访问 1被访问
			for (int accessedCount = 0; accessedCount < VertexCount; accessedCount++) {
				isAccessed[accessedCount] = 0;
			}

			// 防止EdgeData数据不被覆盖而重新复制一份
			foreach (var de in EdgeData) {
				if (!edgeData.ContainsKey (de.Key)) {
					edgeData.Add (de.Key, de.Value);
				}
				edgeData[de.Key] = 0;
			}

			// 将起点压到栈内如iOX;
			stack.Push (0);
			isAccessed [0] = 1;

			while (stack.Count > 0) {
				// 获取栈顶的元素
				int top = stack.Peek();

				// 判断栈顶是否是要到达的点,如果是则打印所有路径
				if (top == VertexCount - 1) {
					// Popping everything and pushing it back in reverse leaves the stack intact,
					// while path gathers it top first, so the reversed copy runs from 0 to the
					// target.
					while (stack.Count > 0) {
						int vertex = stack.Peek();
						stack.Pop ();
						path.Add (vertex);
					}
					// 倒序压回栈
					for (int i = path.Count - 1; i >= 0; i--) {
						stack.Push (path[i]);
					}

					var listAdd = new List<int>(path);
					listAdd.Reverse ();
					allFromOX.Add(listAdd);

					path.Clear ();

					// 回溯、后退、将当前栈顶元素后面的点与栈顶元素的边权值重置为0
					isAccessed [top] = 0;
					// Clearing marks on the leaving vertex's edges toward unstacked vertices lets
					// them be followed again when it is reached by another route; marks out of
					// vertices still on the stack stay set, so a parent never re-enters the same
					// child.
					for (int i = 0; i < VertexCount; i++) {
						if (isAccessed [i] == 0) {
							TrySetValue(edgeData, top, i, 0);
						}
					}

					stack.Pop ();
					continue;
				}

				// 从起点开始搜寻栈顶点的所有相邻点,原算法从小到大的顺序搜寻完成了排序
				int j;
				for (j = 0; j < VertexCount; j++) {
					// 边存在、改变访问标记、且事先没有访问过、且未被压入栈中
					if ( TrySetValue(EdgeData,top, j) && isAccessed [j] == 0 && TryGetValue(edgeData, top, j) == 0) {
						stack.Push (j);
						isAccessed [j] = 1;
						TrySetValue(edgeData, top, j, 1);
						break;
					}
				}
				// 如果后面的点不满足如上条件,说明到达末端则必须回溯
				if (j == VertexCount) {
					// 回溯、后退、将当前栈顶元素后面的点与栈顶元素的边权值重置为0
					int v = stack.Peek();
					isAccessed [v] = 0;
					for (int i = 0; i < VertexCount; i++) {
						if (isAccessed [i] == 0) {
							TrySetValue(edgeData, v, i, 0);
						}
					}
					stack.Pop ();
				}
			}

			return allFromOX;
		}

		/// <summary>
		/// 设置Dictionary根据Name是否存在对应键值对，若键值对存在则返回true并根据情况修改其值为value，若不存在返回false
		/// </summary>
		/// <param name="dic">需要检索并修改值的Dictionary</param>
		/// <param name="kvFirstIndex">需要计算的KeyValuePair Key。 text</param>
		/// <param name="kvSecondIndex">需要计算的KeyValuePair Value。 text</param>
		/// <param name="setValue">If set value to.</param>
		public bool TrySetValue(Dictionary<KeyValuePair<int, int>, int> dic, int kvFirstIndex, int kvSecondIndex, int setValue = -1)
		{
			foreach(KeyValuePair<KeyValuePair<int, int>, int> kv in dic)
			{
				//根据KeyValuePair Key与kvIndex比较,与具体数据类型相关。
				if(kv.Key.Key == kvFirstIndex)
				{
					if(kv.Key.Value == kvSecondIndex)
					{
						if(setValue != -1)
						{
							dic[kv.Key] = setValue;
						}
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// 获取Dictionary根据Name对应键值对的值value
		/// </summary>
		/// <returns>The get value.</returns>
		/// <param name="dic">需要检索并修改值的Dictionary</param>
		/// <param name="kvFirstIndex">需要计算的KeyValuePair Key。 text</param>
		/// <param name="kvSecondIndex">需要计算的KeyValuePair Value。 text</param>
		public int TryGetValue(Dictionary<KeyValuePair<int, int>, int> dic, int kvFirstIndex, int kvSecondIndex)
		{
			foreach(KeyValuePair<KeyValuePair<int, int>, int> kv in dic)
			{
				//根据KeyValuePair Key与kvIndex比较,与具体数据类型相关。
				if(kv.Key.Key == kvFirstIndex)
				{
					if(kv.Key.Value == kvSecondIndex)
					{
						return dic[kv.Key];
					}
				}
			}
			return -1;
		}
		// 输出所有从起点(0)到终点(15)的路径
		public void PrintAllPathsFromStartToEnd() {
			List<List<int>> allPaths = GetAllPaths ();
			CAppLogPrint.DebugFormat("共有{0}条完整的路径", allPaths.Count);
			for (int count = 0; count < allPaths.Count; count++) {
				string strPath = string.Empty;
				List<int> pList = allPaths[count];
				for (int i = 0; i < pList.Count; i++) {
					strPath += "【" + pList[i] + "】" + (i < pList.Count - 1 ? "--->" : string.Empty);
				}
				CAppLogPrint.DebugFormat("第{0}条路径：{1}", count + 1, strPath);
			}
		}
	}
}
