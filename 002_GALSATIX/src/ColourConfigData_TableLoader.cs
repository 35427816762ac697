/*
 * Loads rows of the T_ColourConfig text table into a dictionary keyed by each row's name-text key,
 * then applies one row's settings to a car renderer's shared material. LoadSingleData fills the
 * dictionary during table loading. The two DeserializeCarPaintSetting overloads therefore find
 * entries only after loading has run and before Close clears them. Both overloads build the lookup
 * key by appending a scene or mode suffix, split the row's config string on '^', and choose which
 * material properties to set from the shader's name. The indexer gives direct lookup that returns
 * null instead of throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class ColourConfigData_TableLoader : CTextBaseProcessor
{
    public static int RowNum = 12;

    /// <summary>
    /// Keyed by column 1 (the name-text key), not by row id, so two rows sharing that string make
    /// Dictionary.Add throw during loading. DeserializeCarPaintSetting looks up keys such as
    /// "Body01_Garage", so only rows whose key already carries the suffix can match.
    /// </summary>
    Dictionary<string, TableColourConfigData> m_data = new Dictionary<string, TableColourConfigData>();

    public ColourConfigData_TableLoader() { }

    public override string GetTableName()
    {
        return "T_ColourConfig";
    }

    /// <summary>
    /// The row id comes from pair.Key and column 0 is not read; columns 1 to 3 give the key, the
    /// shader name and the '^'-separated config string. A null cell in any of them would make
    /// ToString throw.
    /// </summary>
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        TableColourConfigData t = new TableColourConfigData();
        t._iId = pair.Key;
        t._iNameTextKey = pair.Value[1].ToString();
        t._strShaderName = pair.Value[2].ToString();
        t._strConfigInfo = pair.Value[3].ToString();

        m_data.Add(t._iNameTextKey, t);

        return t;
    }

    /// <summary>
    /// Accepts any object that is a TableColourConfigData, so a row is rejected only when
    /// LoadSingleData returns something else; no field values are checked.
    /// </summary>
    protected override bool checkData(object tmpobj)
    {
        TableColourConfigData tmp = tmpobj as TableColourConfigData;
        if (tmp == null)
            return false;

        return true;
    }

    /// <summary>
    /// Empties the dictionary but keeps the instance, so later LoadSingleData calls still have a
    /// dictionary to add to.
    /// </summary>
    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    /// <summary>
    /// Returns null for an unknown key; the catch also turns a null key's ArgumentNullException
    /// into null, so callers cannot tell the two cases apart.
    /// </summary>
    public TableColourConfigData this[string id]
    {
        get
        {
            try
            {
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }

	/// <summary>
	/// 反序列化车身编辑颜色设置
	/// </summary>
	/// <param name="trans">搜索MeshRenderer组件的父节点</param>
	/// <param name="keyName">配置键</param>
	public void DeserializeCarPaintSetting(Transform trans, string keyName, eCarStateInScene carStateInScene)
	{
        // Builds the lookup key from the scene state: "Body01" in InGarageScene becomes
        // "Body01_Garage", InGame gives "Body01_InGame", and any other state looks up "Body01"
        // unchanged.
        string realKey = keyName ;

        if (carStateInScene == eCarStateInScene.InGarageScene)
        {
            realKey += "_Garage";
        }
        else if (carStateInScene == eCarStateInScene.InGame)
        {
            realKey += "_InGame";
        }
		
		// An unknown key makes the call do nothing, with no log.
		if (m_data.ContainsKey(realKey))
		{
			string infoStr = m_data[realKey]._strConfigInfo;
			// Field positions are fixed: indices 0 to 5 are Vector4 strings and 6 to 9 are floats.
			// The body and normal-map shader groups read all ten, so a shorter string throws
			// IndexOutOfRangeException there; the glass group reads only indices 0 to 3.
			string[] tmpInfoStr = infoStr.SplitByChar('^');
			// Only a MeshRenderer on trans itself is used; GetComponent does not look at children,
			// and without one the method returns quietly.
			MeshRenderer meshRender = trans.GetComponent<MeshRenderer>();
			if (null != meshRender && null != meshRender.sharedMaterial && null != meshRender.sharedMaterial.shader)
			{
				// Writes go to sharedMaterial, so every renderer using that material asset sees
				// the change; a shader name not listed here leaves the material untouched.
				switch (meshRender.sharedMaterial.shader.name)
				{
				case "PuppetsShader/car/carMainBody_decal":
				case "PuppetsShader/car/carMainBody_decal_rfx":
				case "PuppetsShader/car/carMainBody_decal_cube":
					{
						meshRender.sharedMaterial.SetVector("AreaPara", Utils.StringToVector4(tmpInfoStr[0]));
						meshRender.sharedMaterial.SetVector("AreaColor", Utils.StringToVector4(tmpInfoStr[1]));
						meshRender.sharedMaterial.SetVector("reflectionParams", Utils.StringToVector4(tmpInfoStr[2]));
						
						meshRender.sharedMaterial.SetVector("specularParams", Utils.StringToVector4(tmpInfoStr[3]));
						meshRender.sharedMaterial.SetVector("DrawColor", Utils.StringToVector4(tmpInfoStr[4]));
						
						meshRender.sharedMaterial.SetVector("DrawAddColor", Utils.StringToVector4(tmpInfoStr[5]));
						// Parsing with the invariant culture makes "0.5" read as one half whatever
						// the device's locale, including locales that use a comma as the decimal
						// separator.
						meshRender.sharedMaterial.SetFloat("DrawAddColorFalloff", Convert.ToSingle(tmpInfoStr[6], CultureInfo.InvariantCulture));
						
						meshRender.sharedMaterial.SetFloat("ambientIntensity", Convert.ToSingle(tmpInfoStr[7], CultureInfo.InvariantCulture));
						
						meshRender.sharedMaterial.SetFloat("dirtAmount", Convert.ToSingle(tmpInfoStr[8], CultureInfo.InvariantCulture));
						
						meshRender.sharedMaterial.SetFloat("decalAmbientIntensity", Convert.ToSingle(tmpInfoStr[9], CultureInfo.InvariantCulture));
						break;
					}
				// Sets the same ten properties from the same positions as the decal group, so one
				// config string layout serves both shader families.
				case "PuppetsShader/car/carNM":
				case "PuppetsShader/car/carNM_rfx":
				case "PuppetsShader/car/carNM_cube":
					{
						meshRender.sharedMaterial.SetVector("AreaPara", Utils.StringToVector4(tmpInfoStr[0]));
						meshRender.sharedMaterial.SetVector("AreaColor", Utils.StringToVector4(tmpInfoStr[1]));
						
						meshRender.sharedMaterial.SetVector("reflectionParams", Utils.StringToVector4(tmpInfoStr[2]));
						
						meshRender.sharedMaterial.SetVector("specularParams", Utils.StringToVector4(tmpInfoStr[3]));
						meshRender.sharedMaterial.SetVector("DrawColor", Utils.StringToVector4(tmpInfoStr[4]));
						
						meshRender.sharedMaterial.SetVector("DrawAddColor", Utils.StringToVector4(tmpInfoStr[5]));
						meshRender.sharedMaterial.SetFloat("DrawAddColorFalloff", Convert.ToSingle(tmpInfoStr[6], CultureInfo.InvariantCulture));
						
						meshRender.sharedMaterial.SetFloat("ambientIntensity", Convert.ToSingle(tmpInfoStr[7], CultureInfo.InvariantCulture));
						
						meshRender.sharedMaterial.SetFloat("dirtAmount", Convert.ToSingle(tmpInfoStr[8], CultureInfo.InvariantCulture));
						
						meshRender.sharedMaterial.SetFloat("decalAmbientIntensity", Convert.ToSingle(tmpInfoStr[9], CultureInfo.InvariantCulture));
						break;
					}
					
				// Glass materials read index 3 as a Color through Utils.StringToColor, where the
				// other groups read a Vector4 specular value; indices beyond 3 are ignored.
				case "PuppetsShader/UNLIT/carglass":
				case "PuppetsShader/UNLIT/carglass_rfx":
				case "PuppetsShader/UNLIT/carglass_cube":
					{
						meshRender.sharedMaterial.SetVector("AreaPara", Utils.StringToVector4(tmpInfoStr[0]));
						meshRender.sharedMaterial.SetVector("AreaColor", Utils.StringToVector4(tmpInfoStr[1]));
						meshRender.sharedMaterial.SetVector("reflectionParams", Utils.StringToVector4(tmpInfoStr[2]));
						meshRender.sharedMaterial.SetColor("glassColor", Utils.StringToColor(tmpInfoStr[3]));
						break;
					}
				}
			}
		}
		
	}

    /// <summary>
    /// Takes the renderer directly and picks the suffix from the part mode: GarageMode appends
    /// "_Garage", CombineMode appends "_InGame", and other modes use keyName as given.
    /// </summary>
    public void DeserializeCarPaintSetting(MeshRenderer render, string keyName, eGameCarPartModeType modeType)
    {
        // Unlike the Transform overload, this one logs an error before returning when the
        // renderer, material or shader is missing.
        if (null == render ||
            null == render.sharedMaterial ||
            null == render.sharedMaterial.shader)
        {
            CAppLogPrint.ErrorFormat("Render is null!");
            return;
        }


        string realKey = keyName;
        if (modeType == eGameCarPartModeType.GarageMode)
        {
            realKey += "_Garage";
        }
        else if (modeType == eGameCarPartModeType.CombineMode)
        {
            realKey += "_InGame";
        }

        // As in the other overload, an absent key is silent, and the same index layout and shader
        // groups apply; both switch blocks must change together when a shader or property is
        // added.
        if (m_data.ContainsKey(realKey))
        {
            string infoStr = m_data[realKey]._strConfigInfo;
            string[] tmpInfoStr = infoStr.SplitByChar('^');
            switch (render.sharedMaterial.shader.name)
            {
                case "PuppetsShader/car/carMainBody_decal":
                case "PuppetsShader/car/carMainBody_decal_rfx":
                case "PuppetsShader/car/carMainBody_decal_cube":
                    {
                        render.sharedMaterial.SetVector("AreaPara", Utils.StringToVector4(tmpInfoStr[0]));
                        render.sharedMaterial.SetVector("AreaColor", Utils.StringToVector4(tmpInfoStr[1]));
                        render.sharedMaterial.SetVector("reflectionParams", Utils.StringToVector4(tmpInfoStr[2]));

                        render.sharedMaterial.SetVector("specularParams", Utils.StringToVector4(tmpInfoStr[3]));
                        render.sharedMaterial.SetVector("DrawColor", Utils.StringToVector4(tmpInfoStr[4]));

                        render.sharedMaterial.SetVector("DrawAddColor", Utils.StringToVector4(tmpInfoStr[5]));
                        render.sharedMaterial.SetFloat("DrawAddColorFalloff", Convert.ToSingle(tmpInfoStr[6], CultureInfo.InvariantCulture));

                        render.sharedMaterial.SetFloat("ambientIntensity", Convert.ToSingle(tmpInfoStr[7], CultureInfo.InvariantCulture));

                        render.sharedMaterial.SetFloat("dirtAmount", Convert.ToSingle(tmpInfoStr[8], CultureInfo.InvariantCulture));

                        render.sharedMaterial.SetFloat("decalAmbientIntensity", Convert.ToSingle(tmpInfoStr[9], CultureInfo.InvariantCulture));
                        break;
                    }
                case "PuppetsShader/car/carNM":
                case "PuppetsShader/car/carNM_rfx":
                case "PuppetsShader/car/carNM_cube":
                    {
                        render.sharedMaterial.SetVector("AreaPara", Utils.StringToVector4(tmpInfoStr[0]));
                        render.sharedMaterial.SetVector("AreaColor", Utils.StringToVector4(tmpInfoStr[1]));

                        render.sharedMaterial.SetVector("reflectionParams", Utils.StringToVector4(tmpInfoStr[2]));

                        render.sharedMaterial.SetVector("specularParams", Utils.StringToVector4(tmpInfoStr[3]));
                        render.sharedMaterial.SetVector("DrawColor", Utils.StringToVector4(tmpInfoStr[4]));

                        render.sharedMaterial.SetVector("DrawAddColor", Utils.StringToVector4(tmpInfoStr[5]));
                        render.sharedMaterial.SetFloat("DrawAddColorFalloff", Convert.ToSingle(tmpInfoStr[6], CultureInfo.InvariantCulture));

                        render.sharedMaterial.SetFloat("ambientIntensity", Convert.ToSingle(tmpInfoStr[7], CultureInfo.InvariantCulture));

                        render.sharedMaterial.SetFloat("dirtAmount", Convert.ToSingle(tmpInfoStr[8], CultureInfo.InvariantCulture));

                        render.sharedMaterial.SetFloat("decalAmbientIntensity", Convert.ToSingle(tmpInfoStr[9], CultureInfo.InvariantCulture));
                        break;
                    }

                case "PuppetsShader/UNLIT/carglass":
                case "PuppetsShader/UNLIT/carglass_rfx":
                case "PuppetsShader/UNLIT/carglass_cube":
                    {
                        render.sharedMaterial.SetVector("AreaPara", Utils.StringToVector4(tmpInfoStr[0]));
                        render.sharedMaterial.SetVector("AreaColor", Utils.StringToVector4(tmpInfoStr[1]));
                        render.sharedMaterial.SetVector("reflectionParams", Utils.StringToVector4(tmpInfoStr[2]));
                        render.sharedMaterial.SetColor("glassColor", Utils.StringToColor(tmpInfoStr[3]));
                        break;
                    }
            }
        }

    }
}
