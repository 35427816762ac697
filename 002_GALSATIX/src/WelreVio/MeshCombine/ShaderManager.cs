/*
 * Holds shader parameter presets that are read from a configuration table and turned into typed
 * values for materials. Each table row stores a shader name plus a text blob;
 * ShaderItem.DeseriableData splits that blob into ShaderPropertyItem entries holding a boxed
 * Color, float, int, Matrix4x4 or Vector4, and GetTValueString turns one back into text.
 * ShaderManager is a lazily created singleton whose constructor first registers the built-in
 * shader list, then loads every table row into the custom list, and answers whether a shader name
 * is known to either list. ShaderItem also applies textures from TexturePacker entries, or a cube
 * map, to a material it is given.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

#region 属性项
[Serializable]
public class ShaderPropertyItem
{
    //shader属性类型
    public eShaderPropertyType shaderPropertyType;
    //shader属性名
    public string shaderPropertyName = string.Empty;

    ///保存的值
    public object tVal;

    public ShaderPropertyItem() { }

    /// <summary>
    /// Unboxes tVal according to shaderPropertyType, so the stored value's runtime type must match
    /// the declared type or the cast throws InvalidCastException. A null value returns an empty
    /// string, and so does an unknown type, after logging.
    /// </summary>
    public string GetTValueString()
    {
        if (tVal == null)
            return string.Empty;

        switch (shaderPropertyType)
        {
            case eShaderPropertyType.Color:
                return Utils.ColorToString((Color)tVal);
            case eShaderPropertyType.Float:
                // ToString and the float parse both use the invariant culture, so text written
                // here reads back the same way on any device.
                return ((float)tVal).ToString(System.Globalization.CultureInfo.InvariantCulture);
            case eShaderPropertyType.Int:
                return ((int)tVal).ToString();
            case eShaderPropertyType.Matrix4x4:
                return Utils.Matrix4x4ToString((Matrix4x4)tVal, ',');
            case eShaderPropertyType.Vector4:
                return Utils.Vector4ToString((Vector4)tVal, ',');
            default:
                CAppLogPrint.ErrorFormat("Unknown shader property type:" + shaderPropertyName);
                break;
        };
        return string.Empty;
    }
}
#endregion

namespace WelreVio.MeshCombine
{
    public class ShaderItem
    {
        public Renderer meshRender = null;
        Material matMeshRender = null;

        public string shaderName = string.Empty;           //shader的名字
        public string propertyKey = string.Empty;          //shader中的某个属性名

        /// <summary>
        /// One entry per successfully parsed property, in the order the properties appear in the
        /// serialized text.
        /// </summary>
        public List<ShaderPropertyItem> shaderPropertiesList = new List<ShaderPropertyItem>();      //参数列表

        /** !!!当从物体copy贴图时使用!!!**/
        //key=>shaderProperty的名字值；value=>TexturePacker
        public Dictionary<string, TexturePacker> texDictionary = new Dictionary<string, TexturePacker>();

        /**从物体copy贴图 END **/

        public ShaderItem() {}
        /// <summary>
        /// Unlike the parameterless constructor, this fills the property list at once from the
        /// first table row whose shader name matches; with no match the list stays empty. It does
        /// not call TableInit.ReadAssetBundleInit, so it finds data only if the table was already
        /// loaded.
        /// </summary>
        public ShaderItem(string sName)
        {
            shaderName = sName;
            LoadCustomShaderData();
        }
        public void SetMeshRenderer(Renderer rd)
        {
            this.meshRender = rd;
        }
        /// <summary>
        /// The material set here is the one that SetTexture2D and SetCubeMap write into; both also
        /// require the renderer and its shared material to be non-null.
        /// </summary>
        public void SetMeshRenderMat(Material mat)
        {
            matMeshRender = mat;
        }
        public Material GetMeshRenderMat() { return matMeshRender; }
        public Renderer GetMeshRenderer() { return meshRender; }


        //从字符串数据序列化
        public void DeseriableData(string dataStr)
        {
            /* Shader的属性项之间用'^'分割，单个属性项格式模板:
             * shaderPropertyType$shaderPropertyName$tVal[数据间用'$'分割]
             * shaderPropertyType  ---> 枚举值的名字
             * shaderPropertyName  ---> 属性名
             * tVal                ---> 这个属性名的值
             */
            //清空属性列表
            shaderPropertiesList.Clear();


            //用'^'将字符串分割为字符串过程
            string[] singlePropertyStrs = ExtendString.SplitByChar(dataStr, '^');
            // Example: "Float$_Shininess$0.5^Int$_Mode$2" splits into two entries, giving a Float
            // item with value 0.5f and an Int item with value 2. Entries without exactly three
            // '$'-separated fields are skipped silently, and the earlier list has already been
            // cleared even when the input yields nothing.
            if (!Utils.IsArrayNullOrEmpty(singlePropertyStrs))
            {
                foreach (string spStr in singlePropertyStrs)
                {
                    //用'$'将单个属性项字符串分割
                    string[] seriableStr = ExtendString.SplitByChar(spStr, '$');
                    if (!Utils.IsArrayNullOrEmpty(singlePropertyStrs) && seriableStr.Length == 3)
                    {
                        // Enum.Parse matches the enum member name case-sensitively and throws for
                        // an unknown name, which aborts the whole parse and keeps only the items
                        // added before it.
                        eShaderPropertyType sType = (eShaderPropertyType)System.Enum.Parse(typeof(eShaderPropertyType), seriableStr[0]);
                        ShaderPropertyItem sProertyItem = new ShaderPropertyItem();
                        sProertyItem.shaderPropertyType = sType;
                        sProertyItem.shaderPropertyName = seriableStr[1];

                        switch (sType)
                        {
                            case eShaderPropertyType.Color :                             
                                sProertyItem.tVal = Utils.StringToColor(seriableStr[2]);

                                shaderPropertiesList.Add(sProertyItem);
                                break;
                            case eShaderPropertyType.Float:                            
                                // Parsed with the invariant culture to match how GetTValueString
                                // writes floats.
                                sProertyItem.tVal = System.Convert.ToSingle(seriableStr[2], System.Globalization.CultureInfo.InvariantCulture);
                                shaderPropertiesList.Add(sProertyItem);
                                break;
                            case eShaderPropertyType.Int:                            
                                sProertyItem.tVal = System.Convert.ToInt32(seriableStr[2]);
                                shaderPropertiesList.Add(sProertyItem);
                                break;
                            case eShaderPropertyType.Matrix4x4:
                                sProertyItem.tVal = Utils.StringToMatrix4x4(seriableStr[2], ',');                            
                                shaderPropertiesList.Add(sProertyItem);
                                break;
                            case eShaderPropertyType.Vector4:                            
                                sProertyItem.tVal = Utils.StringToVector4(seriableStr[2]);
                                shaderPropertiesList.Add(sProertyItem);
                                break;
                            // Reached only for enum members not handled above; the item is dropped
                            // after logging.
                            default:
                                CAppLogPrint.ErrorFormat("Unknown shader property type:" + sType.ToString());
                                break;
                        }
                    }
                }
            }
        }
        //加载自定义Shader的数据
        public void LoadCustomShaderData()
        {
            // Dictionary enumeration order decides which row wins when several share a shader
            // name; only the first match is parsed.
            foreach (KeyValuePair<int, Table_ShaderProperties> kvp in TableInit.ShaderProperties.DicData)
            {
                if (kvp.Value._strShaderName == shaderName)
                {
                    DeseriableData(kvp.Value._strSeriableData);
                    break;
                }
            }
        }
        //设置贴图
        public void SetTexture2D(string texName)
        {
            // Does nothing when the renderer, its shared material, or the TexturePacker for
            // texName is missing.
            if (meshRender != null && meshRender.sharedMaterial != null && texDictionary.ContainsKey(texName) &&
                texDictionary[texName] != null
                )
            {
                matMeshRender.SetTexture(texName, texDictionary[texName].DynamicTex2D);
            }
        }

        /// <summary>
        /// 设置Cube 贴图 到材质上去
        /// </summary>
        /// <param name="spName">cube的属性名</param>
        /// <param name="cubeMap">cube 贴图</param>
        public void SetCubeMap(string spName, Texture cubeMap)
        {
            if (meshRender != null && meshRender.sharedMaterial != null && cubeMap != null)
            {
                matMeshRender.SetTexture(spName, cubeMap);
            }
        }
    }

    public class ShaderManager
    {
        private static ShaderManager instance = null;
        //unity内建的Shader
        public List<ShaderItem> InnerShadersList = new List<ShaderItem>();
        //自定义的Shader
        public List<ShaderItem> CustomShadersList = new List<ShaderItem>();

        private ShaderManager() {
            InnerShadersList.Clear();
            CustomShadersList.Clear();

            LoadUnityShaders();
            LoadCustomShaders();
        }

        public static ShaderManager Instance
        {
            // Created on first access; the constructor loads both shader lists, so the first call
            // does all the table reading.
            get { if (instance == null) instance = new ShaderManager(); return instance; }
        }

        public int GetTotalCustomShaderDefines() 
        { 
            return CustomShadersList.Count;
        }
        //保存Custom列表到文件
        public void SaveCustomShaders()
        {
        }

        public void LoadCustomShaders()
        {
            // Clearing first makes a repeated call replace the list rather than append to it.
            CustomShadersList.Clear();

            
            TableInit.ReadAssetBundleInit();

            Dictionary<int, Table_ShaderProperties> CustomShader = TableInit.ShaderProperties.DicData;
            //配置表中的Shader数据
            foreach (KeyValuePair<int, Table_ShaderProperties> kvp in CustomShader)
            {
                // Each table row becomes one ShaderItem; rows sharing a shader name yield
                // duplicate items, and lookups by name stop at the first.
                ShaderItem item = new ShaderItem();
                item.shaderName = kvp.Value._strShaderName;
                item.DeseriableData(kvp.Value._strSeriableData);
                this.CustomShadersList.Add(item);
            }
        }
        /// <summary>
        /// 将序列化器中的序列化数据用于参数go材质中
        /// </summary>
        /// <param name="go"></param>
        /// <param name="shaderName"></param>
        public void DeseriableDataToMaterial(GameObject go, string shaderName)
        {
            // A null object, or a name found in neither list, is rejected with an error log.
            if (go == null || !ShaderExists(shaderName))
            {
                CAppLogPrint.ErrorFormat("DeseriableDataToMaterial error for :" + shaderName);
                return;
            }
            foreach (ShaderItem sp in CustomShadersList)
            {
                if (shaderName == sp.shaderName) 
                {
                    break;
                }            
            }
        }
        private void PrintCustomShaders()
        {
        }
        //Shader是否存在于管理列表中
        public bool ShaderExists(string shaderName)
        {
            // Comparison is exact and case-sensitive; built-in names are checked before custom
            // ones, and the result is false when both lists are empty.
            foreach (ShaderItem ui in InnerShadersList)
            {
                if (shaderName == ui.shaderName) return true;
            }
            foreach (ShaderItem ui in CustomShadersList)
            {
                if (shaderName == ui.shaderName) return true;
            }
            return false;
        }

        //添加Shader到管理器
        public void AddInnerShader(string innerSName)
        {
            ShaderItem item = new ShaderItem();
            item.shaderName = innerSName;
            // Only "Mobile/Diffuse" is registered; any other name builds an item that is
            // discarded. Repeated calls with that name add duplicates.
            switch (innerSName)
            {
                case "Mobile/Diffuse":
                    this.InnerShadersList.Add(item);
                    break;
            }
        }
        public void AddShader(ShaderItem sIt)
        {
        }

        //加载Unity库的Shader
        private void LoadUnityShaders()
        {
            AddInnerShader("Mobile/Diffuse");
        }
    }
}
