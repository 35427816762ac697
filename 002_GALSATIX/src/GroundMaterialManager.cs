/*
 * Singleton that holds the ground materials, looked up by index. If no instance exists yet,
 * Instance loads and instantiates the TrailsRenderer prefab. Awake on any instance replaces the
 * static reference.
 */
using UnityEngine;

public class GroundMaterialManager : MonoBehaviour
{
    private static GroundMaterialManager _instance = null;

    public static GroundMaterialManager Instance
    {
        get
        {
            if (null == _instance)
            {
                GameObject groundManager = Resources.Load<GameObject>("Prefabs/Racing/TrailsRenderer");
                groundManager = Object.Instantiate(groundManager);
                _instance = UIUtils.GetCustomComponent<GroundMaterialManager>(groundManager);
            }

            return _instance;
        }
    }

    public GroundMaterial[] groundMaterials = new GroundMaterial[0];

    void Awake()
    {
        _instance = this;
    }

    public GroundMaterial GetGroundMaterial(int i)
    {
        // An index at or past the array length returns null instead of throwing.
        if (i < groundMaterials.Length)
            return groundMaterials[i];

        return null;
    }
}
