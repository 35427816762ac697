/// <summary>
/// Plugin - to help you to find the texture on the terrain on the specific position.
/// </summary>
/// 
using UnityEngine;
using GALSATIX;

namespace GALSATIX
{
/// <summary>
/// Reads the splat weights of Terrain.activeTerrain only; other terrains are ignored.
/// </summary>
public class SurfaceTextureDedector{

	//get the mix of texture
	public static float[] GetTextureMix(Vector3 worldPos)
    {
        Terrain mTerrain = Terrain.activeTerrain;
        TerrainData mTerData = mTerrain.terrainData;

        Vector3 terrainPosition = mTerrain.transform.position;
        //texturesData matrix x y index
        //map texture position to the texturedata position
        int mapX = (int)(((worldPos.x - terrainPosition.x) / mTerData.size.x) * mTerData.alphamapWidth);
        int mapZ = (int)(((worldPos.z - terrainPosition.z) / mTerData.size.z) * mTerData.alphamapHeight);
        mapX = Mathf.Clamp(mapX, 0, mTerData.alphamapWidth - 1);
        mapZ = Mathf.Clamp(mapZ, 0, mTerData.alphamapHeight - 1);

        //alphamapLayers = mixes
        float[,,] cellMix = mTerData.GetAlphamaps(mapX, mapZ, 1, 1);

        // The third dimension holds one weight per terrain layer.
        float[] layerWeights =new float[cellMix.GetUpperBound(2) + 1];
        for (int n = 0; n < layerWeights.Length; ++n)
        {
            layerWeights[n] = cellMix[0, 0, n];
        }
        return layerWeights;
    }
    /// <summary>
    /// On equal weights the lowest index wins; an all-zero mix returns 0.
    /// </summary>
    public static int GetMainTexture(Vector3 worldPos)
    {
        float[] mix = GetTextureMix(worldPos);
        float maxMix = 0;
        int maxIndex = 0;
        // loop all mixing textures
        for (int n = 0; n < mix.Length; ++n)
        {
            if (mix[n] > maxMix)
            {
                maxIndex = n;
                // pick upthe max mix new 
                maxMix = mix[n];
            }
        }

        return maxIndex;
    }
}
}
