/*
 * At start, stretches the mesh's bounds to about 100000 units per side around its local origin, so
 * frustum culling never hides it.
 */
using UnityEngine;

public class DisableFrustumCulling : MonoBehaviour
{
	private void Start()
	{
		Mesh mesh = base.GetComponent<MeshFilter>().mesh;
		float size = 99999.9f;
		mesh.bounds = new Bounds(Vector3.zero, new Vector3(size, size, size));
	}

	private void Update()
	{
	}
}
