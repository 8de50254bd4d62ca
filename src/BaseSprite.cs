/*
 * Pooled mesh sprite that caches its mesh and material instances in Awake, then resets the mesh to
 * a 10 by 10 quad in the XY plane.
 */
using UnityEngine;


public class BaseSprite : PooledObject 
{
    public Mesh _Mesh { get; private set; }
    public Material _Material { get; private set; }

    void Awake()
    {
        _Mesh = GetComponent<MeshFilter>().mesh;
        _Material = GetComponent<MeshRenderer>().material;

        _Mesh.Clear();
        // Initial Mesh
        _Mesh.vertices = new Vector3[] 
        {
            new Vector3(0, 0, 0),
            new Vector3(10, 0, 0),
            new Vector3(0, 10, 0),
            new Vector3(10, 10, 0)
        };
        // The triangles 0-1-2 and 3-2-1 share the 1-2 diagonal and together cover the quad.
        _Mesh.triangles = new int[]
        {
            0, 1, 2, 3, 2, 1
        };
    }
}
