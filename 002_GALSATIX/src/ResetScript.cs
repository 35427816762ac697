/*
 * Applies ResourceManager.RefShader to its own GameObject once, when the component starts.
 */
using UnityEngine;
using Resource;
using AssetBundles;

public class ResetScript : MonoBehaviour
{

    void Awake()
    {

    }

    void Start()
    {
        ResourceManager.RefShader(this.gameObject);
    }

}
