/*
 * Car control sound table row with a control type, sound type, volume control value, minimum play
 * time and sound name, plus lists of values and sounds; Copy duplicates the scalar settings.
 */
using System.Collections.Generic;


	public class Table_CarControlSound: Table_DataBase
	{
        public int iTableId;
        public string DebugName;
        public ECarControlType carControlType;            //声音播放类型
        public int soundType;          //声音类型
        public float controlValue;          //速度控制音量
        public float minPassTime;          //声音最小播放时间
        public string soundName;          //声音名称
        
		/// <summary>
		/// Three named soundType codes, 1 to 3.
		/// </summary>
		public const int soundType_1 = 1;
		public const int soundType_2 = 2;
		public const int soundType_3 = 3;

		public List<float> values;
		public List<string> sounds;

		/// <summary>
		/// Copy leaves iTableId, values and sounds unchanged.
		/// </summary>
		public void Copy(Table_CarControlSound v)
		{
			DebugName = v.DebugName;
			carControlType = v.carControlType;
			soundType = v.soundType;
			controlValue = v.controlValue;
			minPassTime = v.minPassTime;
			soundName = v.soundName;
		}
	}
