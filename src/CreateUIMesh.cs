/*
 * Builds a two-triangle quad mesh in Awake and assigns it to the MeshFilter that RequireComponent
 * ensures on the object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(MeshFilter))]
public class CreateUIMesh : MonoBehaviour
{
    private static CreateUIMesh _instance;

    private void Awake()
    {
        Mesh mesh = new Mesh();
        // DontSave keeps the mesh built at runtime out of scene saving.
        mesh.hideFlags = HideFlags.DontSave;
        GetComponent<MeshFilter>().mesh = mesh;
        VertexHelper vh = new VertexHelper();
        Color32 color32 = Color.white;
        
        
        // Four corners of a 10 by 10 square; triangles 0-1-2 and 3-2-1 share the 1-2 diagonal.
        vh.AddVert(new Vector3(0, 0),color32, new Vector2(0f, 0f));
        vh.AddVert(new Vector3(10, 0), color32, new Vector2(1f, 1f));
        vh.AddVert(new Vector3(0, 10), color32, new Vector2(0f, 1f));
        vh.AddVert(new Vector3(10, 10), color32, new Vector2(1f, 0f));
        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(3, 2, 1);

        vh.FillMesh(mesh);
    }

    public static CreateUIMesh Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CreateUIMesh();
            }
            return _instance;
        }
    }

}
