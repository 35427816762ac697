/*
 * Loads tab-separated table text and exposes its rows in two independent ways. OpenFromBuffer
 * decodes a UTF-8 buffer into rows of tab-separated string cells, and Search_Index_EQU and
 * GetAllLineData then read those stored rows as string lists, matching rows by their first cell.
 * OpenFromMemoryImpl_Text instead walks a byte buffer line by line through _GetLineFromMemory and
 * _ConvertStringToVector. It reads column types from the first line, skips the second, and stores
 * every later cell as a typed FIELD in the flat DATA_BUF, with ColumIndex_Hash mapping each
 * first-column value to its record number. The line buffer szLine and cursor Pnum are static, so
 * all instances share them and one parse must finish before another starts.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;

public class DBCFile
{
    /// <summary>
    /// Column types named on the first header line of the text format read by
    /// OpenFromMemoryImpl_Text; INT, FLOAT and STRING are the only names it accepts.
    /// </summary>
    public enum FIELD_TYPE 
    {
        T_INT  =  0 ,
        T_FLOAT = 1,
        T_STRING= 2,
    }


    /// <summary>
    /// m_nIndexColum starts at -1, so CreateIndex treats every valid column as not yet indexed.
    /// </summary>
    public DBCFile(int id)
    {
        m_ID = id;
        m_nIndexColum = -1;
        m_nRecordsNum = 0;
        m_nFieldsNum = 0;
    }


    /// <summary>
    /// Splits the decoded text on '\n' and then on '\t', appending one string array per line to
    /// Mylist; repeated calls append more rows rather than replacing them.
    /// </summary>
    public void OpenFromBuffer(byte[] buffer)
    {
        string strFile = UTF8Encoding.UTF8.GetString(buffer);
        string[] sArray = strFile.Split( new char[]{'\n'});
        // Starts at 1 so the first line is never stored; a trailing newline yields a final
        // one-cell row holding an empty string, which both readers skip.
        for (int inum = 1; inum < sArray.Length ; inum++)
        {
            string[] IndexMychar = sArray[inum].Split(new char[] { '\t' });
            Mylist.Add(IndexMychar);    
        }

    }
   
    
    /// <param name="itemid">ID</param>
    public List<object> Search_Index_EQU(int itemid)
    {
        // Returns the first stored row whose first cell parses to itemid, as a list of its string
        // cells; null when nothing is stored, nothing matches, or a first cell is not numeric,
        // because that exception is caught and logged.
        try
        {
            if (Mylist.Count == 0)
            {
                return null;
            }
            foreach (string[] item in Mylist)
            {
                if (string.IsNullOrEmpty(item[0]))
                {
                    continue;
                }
                // Rows whose first cell starts with '#' are treated as comment lines.
                if (item[0].Substring(0, 1) == "#")
                {
                    continue;
                }
                if (Convert.ToInt32(item[0]) == itemid)
                {
                    // Lines ending in \r\n keep the \r on their last cell; it is stripped in
                    // place, so the stored row stays changed for later calls too.
                    if (item[item.Length - 1].IndexOf("\r") > -1)
                    {
                        item[item.Length - 1] = item[item.Length - 1].Replace("\r", string.Empty);
                    }
                    List<object> list = new List<object>();
                    for (int i = 0; i < item.Length; i++)
                    {
                        list.Add(item[i]);
                    }
                    return list;
                }
            }
            return null;
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
            return null;
        }
    }

    /// <summary>
    /// Returns every data row keyed by its first cell parsed as an integer, or null when nothing is
    /// stored, no row qualifies, or any row fails.
    /// </summary>
    public Dictionary<int, List<object>> GetAllLineData()
    {
        try
        {
            if (Mylist.Count == 0)
            {
                return null;
            }
            Dictionary<int, List<object>> dic_result = new Dictionary<int, List<object>>();
            foreach (string[] item in Mylist)
            {
                // A first cell of just \r comes from a blank line in a \r\n file.
                if (string.IsNullOrEmpty(item[0]) || item[0].Equals("\r"))
                {
                    continue;
                }
                if (item[0].Substring(0,1) == "#")
                {
                    continue;
                }
                if (item[item.Length - 1].IndexOf("\r") > -1)
                {
                    item[item.Length - 1] = item[item.Length - 1].Replace("\r", string.Empty);
                }
                List<object> list = new List<object>();
                for (int i = 0; i < item.Length; i++)
                {
                    list.Add(item[i]);
                }
                // Example: the line "1001\tSword\t5\r" becomes key 1001 with value ["1001",
                // "Sword", "5"]. A repeated key makes Add throw, and the catch then returns null
                // for the whole table.
                dic_result.Add(Convert.ToInt32(item[0]), list);
            }
            if (dic_result.Count == 0)
            {
                return null;
            }

            return dic_result;

        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
            return null;
        }
    }

    



    /// <summary>
    /// Returns true after loading all rows; a bad header, an unknown type name, an unparsable INT
    /// or FLOAT cell, or a repeated first-column value returns false through the catch. pMemory is
    /// the text, and pDeadEnd's length bounds how far each line scan may read.
    /// </summary>
    public bool OpenFromMemoryImpl_Text(byte[] pMemory,byte[] pDeadEnd,int nColumToRead)
    {
        try
        {
			ColumIndex_Hash.Clear();
			
			//文件行键值
			Pnum =0 ;
			byte[] strMemory = pMemory;
			
			//读取一行数据
			strMemory = _GetLineFromMemory(szLine,MAX_LINE_BYTES,strMemory,pDeadEnd);
			if( strMemory == null )
				return false;
			
			//array to hold the string
			List<string> strVector = new List<string>(); 
			
			//convert the data to string
			strVector = _ConvertStringToVector(szLine,"\t");
			if( strVector.Count == 0 )
				return false;
			
			int recordscount = 0;
			
			int fieldscount =strVector.Count;
			
			// A positive nColumToRead caps the column count; extra header columns, and extra cells
			// in data rows, are then ignored.
			if( nColumToRead> 0 && fieldscount>nColumToRead )
				fieldscount = nColumToRead;
			
			List<FIELD_TYPE> listFieldtype =new List<FIELD_TYPE>();
			
			//转换数据
			for(int i=0;i <fieldscount ;i++ )
			{
				// Any type name other than these three fails the whole load.
				if( strVector[i] =="INT")
				{
					listFieldtype.Add(FIELD_TYPE.T_INT);
				}
				else if( strVector[i]=="FLOAT")
				{
					listFieldtype.Add(FIELD_TYPE.T_FLOAT);
				}
				else if( strVector[i]=="STRING")
				{
					listFieldtype.Add(FIELD_TYPE.T_STRING);
				}
				else
				{
					//scream about it loudly
					return false;
				}
			}
				
				
			
			//读取第二行数据，属性名，不会用到，直接忽略
			strMemory = _GetLineFromMemory(szLine,MAX_LINE_BYTES,strMemory,pDeadEnd);
			if( strMemory == null )
				return false;
			
			// Ends when _GetLineFromMemory returns null, which happens once the remaining buffer
			// starts with a zero byte.
			while(true)
			{
				//get the next line
				strMemory = _GetLineFromMemory(szLine,MAX_LINE_BYTES,strMemory,pDeadEnd);
				if( strMemory == null ) 
					break;
				
				// Lines starting with '#' are comments and produce no record.
				if(szLine[0] == '#')
					continue;
				
				//convert the data to string
				strVector.Clear();
				strVector = _ConvertStringToVector(szLine,"\t");		
				if( strVector.Count == 0 )
					continue;
				
				// Short rows get one single-space cell per missing column so the field loop can
				// index up to fieldscount; longer rows keep their extra cells, which the loop
				// never reads.
				if( strVector.Count != fieldscount)
				{
					if(strVector.Count <fieldscount)
					{
						int missingCount = fieldscount -strVector.Count;
						for (int i = 0; i < missingCount; i++)
						{
							strVector.Add(" ");
						}
					}
				}
				
				if (strVector[0] == null)
					continue;
				
			   	 // DATA_BUF is flat and row-major: record r (counting from 1) occupies indexes
			   	 // (r-1)*fieldscount to r*fieldscount-1.
			   	 for(int j=0;j< fieldscount ;j++)
			   	 {
					FIELD field = new FIELD();
					switch(listFieldtype[j] )
					{
					case FIELD_TYPE.T_INT:
						 field.type = 0 ;
						 field.Ivalue =Convert.ToInt32(strVector[j]);  
						DATA_BUF.Add(field);
						break;
					case FIELD_TYPE.T_FLOAT:
						 // Invariant culture makes "1.5" parse the same whatever the device
						 // locale.
						 field.Fvalue =Convert.ToSingle(strVector[j], System.Globalization.CultureInfo.InvariantCulture);  
						field.type = 1 ;
					    DATA_BUF.Add(field);
						break;
					case FIELD_TYPE.T_STRING:
						field.PString  = (strVector[j]).ToString();
						field.type = 2 ;
						DATA_BUF.Add(field);
						break;
					}
				}
				recordscount ++ ;
				// Maps the first cell's integer to the record number counted from 1; with header
				// "INT\tSTRING" and rows "7\ta", "9\tb" this gives 7→1 and 9→2. A repeated
				// first-cell value makes Hashtable.Add throw, and the load returns false.
				ColumIndex_Hash.Add(Convert.ToInt32(strVector[0]),recordscount);
			}
			
			m_nRecordsNum = recordscount;
			m_nFieldsNum  = fieldscount;	
			
			return true;			
		}

		catch(Exception ex)
		{
			CAppLogPrint.ExceptionFormat( ex );	
			return false;
		}
    }



	/// <summary>
	/// Fills the static m_hashIndex with the FIELD in column nColum of every record, in record
	/// order; out-of-range columns and the current index column return at once.
	/// </summary>
	public void CreateIndex(int nColum,byte[] szFileName)
	{
		try
		{
			if( nColum<0 || nColum >= m_nFieldsNum || m_nIndexColum == nColum)
				return;
			
			//1.clear the hash
			m_hashIndex.Clear();
			
			// Walks records 1 to m_nRecordsNum, reading one cell out of the flat DATA_BUF per
			// record.
			for( int i=1;i<=m_nRecordsNum;++i)
			{
				// With m_nFieldsNum 4 and i 1, this reads index nColum, the field in nColum of
				// record 1.
				FIELD pFieldBuf = DATA_BUF[(i-1)*m_nFieldsNum + nColum];
				// A value already present in the static FIELD_HASHMAP stops indexing at that
				// record, keeping the entries added before it.
				if (FIELD_HASHMAP.Contains(pFieldBuf.Ivalue))
				{
					string msg = string.Format("[{0}]Multi index at line {1}(SAME:value={2})", szFileName, i + 1, pFieldBuf.Ivalue);
					return;
				}
                    m_hashIndex.Add(pFieldBuf);
                }
			
		}
		
		catch(Exception ex)
		{
			CAppLogPrint.ExceptionFormat( ex );	
		}
	}

	/// <summary>
	/// Returns the record number (from 1) stored for the first-column value id, or -1 when
	/// ColumIndex_Hash has no such key.
	/// </summary>
	private int GetRecords(int id  )
	{
		try
		{
				if(ColumIndex_Hash.Count == 0 || !ColumIndex_Hash.ContainsKey(id))
					return -1;
				return (int)ColumIndex_Hash[id];
		}
		catch(Exception ex)
		{
            CAppLogPrint.ExceptionFormat(ex);
			return 0;
		}
    }


    /// <summary>
    /// Converts each FIELD in the static m_hashColum into a boxed int, double (widened from the
    /// float) or string by its type; a FIELD with any other type, such as -1, adds nothing. Returns
    /// null when m_hashColum is empty.
    /// </summary>
    List<object> GetFileStruct()
    {
        try
        {
            if (m_hashColum.Count ==  0)
            {
                return null;
            }
            List<object> list = new List<object>();
            for (int i = 0; i < m_hashColum.Count; i++)
            {
                FIELD pBuff = m_hashColum[i];
                switch (pBuff.type)
                {
                    case 0:
                        list.Add(Convert.ToInt32(pBuff.Ivalue));
                        break;
                    case 1:
                        list.Add(Convert.ToDouble(pBuff.Fvalue));
                        break;
                    case 2:
                        list.Add(Convert.ToString(pBuff.PString));
                        break;
                }
            }
            return list;
        }
       
        catch (Exception ex)
		{
            CAppLogPrint.ExceptionFormat(ex);
            return null;
        }
    }
	/// <summary>
	/// Copies one line from the start of pMemory into the static szLine, zero-terminates it, skips
	/// the following \r and \n bytes, and returns the rest of the buffer as a new array starting at
	/// index 0. Example: "INT\tINT\r\n5..." leaves "INT\tINT" plus a zero in szLine, and the
	/// returned array starts at "5".
	/// </summary>
	public byte[] _GetLineFromMemory(byte[] pStringBuf,int nBufSize,byte[] pMemory,byte[] pDeadEnd)
	{
       try
        {
            Pnum = 0;

            byte[] strMemory = pMemory;

            // A leading zero byte marks the end of the data; null tells the caller to stop.
            if (strMemory[0] == '\0')
            {
                return null;
            }

            // Pnum + 1 < nBufSize keeps one byte free for the terminator written below.
            while (Pnum < pDeadEnd.Length && Pnum + 1 < nBufSize &&
                    strMemory[Pnum] != '\0' &&
                    strMemory[Pnum] != '\r' && strMemory[Pnum] != '\n')
            {
                szLine[Pnum] = strMemory[Pnum];
                Pnum++;
            }
            szLine[Pnum] = 0;

            // Skips any run of \r and \n, so blank lines between rows are consumed here and never
            // returned as lines.
            while (Pnum < pDeadEnd.Length && 
                    strMemory[Pnum] != '\0' &&
                    (strMemory[Pnum] == '\r' || strMemory[Pnum] == '\n' ))
            {
                Pnum++;
            }
            // The returned array is sized from pDeadEnd's length, so the caller passes the same
            // pDeadEnd on each call while pMemory shrinks.
            byte[] result = new byte[pDeadEnd.Length - Pnum];
            memcpy(result, 0, strMemory, Pnum, strMemory.Length - Pnum);
            return result;
        }
        catch (Exception ex)
        {
            CAppLogPrint.ExceptionFormat(ex);
            return null;
        }
    }

    public int GetFieldsNum()
    {
        try
        {
            return m_nFieldsNum;
        }
        catch(Exception ex)
		{
            CAppLogPrint.ExceptionFormat(ex);
            return -1;
        }

    }

    public int GetRecordsNum()
    {
        return m_nRecordsNum;
    }


    public int GetID()
    {
        return m_ID;
    }

    /// <summary>
    /// Cursor into the current line; static, so it is shared by every DBCFile instance.
    /// </summary>
    public static int Pnum = 0;
    /// <summary>
    /// Shared line buffer filled by _GetLineFromMemory and read by _ConvertStringToVector and the
    /// '#' check.
    /// </summary>
    public static byte[] szLine = new byte[MAX_LINE_BYTES];
    int m_ID;
    int m_nRecordsNum;
    int m_nFieldsNum;
    int m_nIndexColum;

    /// <summary>
    /// First-column value to record number, filled by OpenFromMemoryImpl_Text and read by
    /// GetRecords.
    /// </summary>
    public Hashtable ColumIndex_Hash = new Hashtable();
    public List<FIELD_TYPE> m_theType = new List<FIELD_TYPE>(); //没有存储第二行的类型
    /// <summary>
    /// Typed cells of every record, laid out row-major.
    /// </summary>
    public List<FIELD> DATA_BUF = new List<FIELD>();
    /// <summary>
    /// Static, so CreateIndex on one instance replaces the contents seen by all instances.
    /// </summary>
    public static List<FIELD> m_hashIndex = new List<FIELD>();
    public static  List<FIELD> m_hashColum = new List<FIELD>();

    /// <summary>
    /// Static set of values that CreateIndex treats as already indexed.
    /// </summary>
    public static Hashtable FIELD_HASHMAP = new Hashtable();
    List<string[]> Mylist = new List<string[]>();

    /// <summary>
    /// Size of szLine; lines are cut at MAX_LINE_BYTES - 1 bytes.
    /// </summary>
    public const int MAX_LINE_BYTES = 65536;

    /// <summary>
    /// 模拟内存memcpy 复制数组指针
    /// </summary>
    /// <param name="dstBuf">目标数组</param>
    /// <param name="dstOffset">目标开始位置</param>
    /// <param name="srcBuf">原数组</param>
    /// <param name="srcOffset">原数组开始处</param>
    /// <param name="SizeToCopy">复制长度</param>
    public static void memcpy(byte[] dstBuf, int dstOffset, byte[] srcBuf, int srcOffset, int SizeToCopy)
    {
        // Arguments follow C memcpy order (destination first) and are swapped into
        // Buffer.BlockCopy's source-first order.
        Buffer.BlockCopy(srcBuf, srcOffset, dstBuf, dstOffset, SizeToCopy);
    }


    /// <summary>
    /// 移植（初始化数组数据）
    /// </summary>
	public static void memset(byte[] buf, byte val, int size)
    {
		try
		{
			// Sets the first size bytes of buf to val; an out-of-range size is caught and logged
			// after filling what fits.
			for (int i = 0; i < size; i++)
			{
				buf[i] = val;
			}
		}
		catch (Exception e)
		{
		    CAppLogPrint.ExceptionFormat(e);
		}

	}

    /// <summary>
    /// 转换为字符串列表
    /// </summary>
	public List<string> _ConvertStringToVector(byte[] strStrINTgSource,string szKey)
	{
		try
		{
            // Returns the cells of a zero-terminated line such as szLine, or null for an empty
            // array or on an exception.
            List<string> List_str = new List<string>();
            if (strStrINTgSource.Length == 0)
			{
				return null;
			}
            // Decodes with code page 28591 and turns each char back into a byte, then cuts at the
            // first zero byte, which _GetLineFromMemory writes, and decodes the kept bytes as
            // UTF-8.
            string s = Encoding.GetEncoding(28591).GetString(strStrINTgSource);
            byte[] rawBytes = new byte[s.Length];

            // sum stays 0 when no zero byte is found, so such input gives an empty list, which the
            // loader treats as a skipped or failed line.
            int sum = 0;
            for (int i = 0; i < s.Length; i++)
            {
                byte b = Convert.ToByte(s[i]);
                if (b == 0)//转换后的代码为零终止符才终止赋值
                {
                    sum = i;
                    break;
                }
                rawBytes[i] = Convert.ToByte(s[i]);
            }
            byte[] trimmedBytes = new byte[sum];
            memcpy(trimmedBytes, 0, rawBytes, 0, sum);
            s = Encoding.UTF8.GetString(trimmedBytes);
            string[] szSplitStr = s.Split(new char[] { '\t' });
            for (int i = 0; i < szSplitStr.Length; i++)
            {
                List_str.Add(szSplitStr[i]);
            }

            // Only one trailing empty cell is removed: "a\tb\t" gives ["a", "b"], while "a\t\t"
            // gives ["a", ""].
            if (List_str[List_str.Count - 1] == string.Empty)
            {
                List_str.RemoveAt(List_str.Count - 1);
            }

            return List_str;
		}
		
		catch(Exception ex)
		{
            CAppLogPrint.ExceptionFormat(ex);
            return null;
		}

	}



}


/// <summary>
/// One typed cell from OpenFromMemoryImpl_Text; only the slot matching type is set there, and the
/// others keep the constructor's defaults of -1, -1.0f and null.
/// </summary>
public class FIELD
{
    int iValue;
    float fValue;
    string pString;
    public int type = -1; //-1 代表没有被赋值 ，0 .INT ,1 Flaot  2. 字符串 

    public FIELD()
    {
        iValue = -1;
        fValue = -1.0f;
        pString = null;
    }

    public int Ivalue
    {
        get { return iValue; }
        set { this.iValue = value; }
    }
    public float Fvalue
    {
        get { return fValue; }
        set { this.fValue = value; }
    }
    public string PString
    {
        get { return pString; }
        set { this.pString = value; }
    }
};
