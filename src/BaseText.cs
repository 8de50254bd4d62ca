/*
 * Pooled TextMesh whose child TextMeshes mirror it; OnRefresh copies its text, anchor and font
 * size to each of them.
 */
using UnityEngine;

public class BaseText : PooledObject
{
    public TextMesh _TextMesh { get; private set; }
    public Material _Material { get; private set; }

    void Awake()
    {
        _TextMesh = GetComponent<TextMesh>();
        _Material = GetComponent<MeshRenderer>().material;
    }

    public void OnRefresh()
    {
        TextMesh[] renderers = GetComponentsInChildren<TextMesh>();

        // Starts at index 1 because the search includes this object's own TextMesh, which is
        // returned first.
        for (int i = 1; i < renderers.Length; ++i)
        {
            renderers[i].text = _TextMesh.text;
            renderers[i].anchor = _TextMesh.anchor;
            renderers[i].fontSize = _TextMesh.fontSize;
        }
    }
}
