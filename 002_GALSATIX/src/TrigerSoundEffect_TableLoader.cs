/*
 * Loads T_TrigerSoundEffect rows into TableTrigerSoundEffect records keyed by the row key. It
 * reads the name from cell 1 and the sound from cell 2, and Get returns null for an unknown id
 * instead of throwing.
 */
using System.Collections.Generic;
public class TrigerSoundEffect_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, TableTrigerSoundEffect> m_data = new Dictionary<int, TableTrigerSoundEffect>();

	public TrigerSoundEffect_TableLoader()
	{
	}

	public override string GetTableName()
	{
		return "T_TrigerSoundEffect";
	}

	protected override object LoadSingleData(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<object>> pair)
	{
        TableTrigerSoundEffect rd = new TableTrigerSoundEffect();

        rd.id = pair.Key;
        rd.name = pair.Value[1].ToString();
        rd.sound = pair.Value[2].ToString();

		// A repeated row key throws ArgumentException on Add and stops this row from being stored.
		m_data.Add(rd.id, rd);
		return rd;
	}

	protected override bool checkData(object tmpobj)
	{
		TableTrigerSoundEffect rd = tmpobj as TableTrigerSoundEffect;
		if (rd == null)
		{
			return false;
		}
		return true;
	}

    public override void Close()
    {
        if (m_data != null)
        { 
            m_data.Clear(); 
        }
    }

    public TableTrigerSoundEffect Get(int id)
    {
        if (m_data.ContainsKey(id))
        {
            return m_data[id];
        }

        return null;
    }
 
}
