using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks one random tint from colors and blends it into the vertex colours of every child skinned
/// mesh, spread over several frames.
/// </summary>
public class ColoringVertexColorRandomArray : MonoBehaviour
{
    [SerializeField] Color[] colors;
    [SerializeField] int pointsPerFrame = 100;
    [SerializeField] float colorWeight = 0.5f;

    public void Awake()
    {
        Coloring();
    }

    public void Coloring()
    {
        StartCoroutine(ColoringPerFrame());

    }

    IEnumerator ColoringPerFrame()
    {
        // Random.Range with int bounds excludes the max, so index stays within colors; an empty
        // colors array throws here.
        int index = Random.Range(0, colors.Length);
        Color color = colors[index];
        SkinnedMeshRenderer[] skinnedRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        int pointsRemainInThisFrame = pointsPerFrame;

        foreach (SkinnedMeshRenderer skinnedRenderer in skinnedRenderers)
        {
            Mesh mesh = skinnedRenderer.sharedMesh;

            if (mesh != null)
            {
                // Each renderer gets its own copy, so the mesh asset and other instances keep
                // their colours.
                mesh = Instantiate(mesh);
                skinnedRenderer.sharedMesh = mesh;
                Vector3[] vertices = mesh.vertices;
                Color[] actualColor = mesh.colors;

                Color[] newColors = new Color[vertices.Length];

                for (int i = 0; i < vertices.Length; i++)
                {
                    // A mesh with no stored colours counts as white; with colorWeight 0.5 the result
                    // is the midpoint of old colour and tint.
                    newColors[i] =  Color.Lerp(i < actualColor.Length ? actualColor[i] : Color.white, color, colorWeight);                    

                    pointsRemainInThisFrame--;

                    // Counts vertices across all meshes, so with pointsPerFrame 100 a 250-vertex
                    // mesh yields twice before its colours are written.
                    if (pointsRemainInThisFrame <= 0)
                    {
                        yield return new WaitForEndOfFrame();

                        pointsRemainInThisFrame = pointsPerFrame;
                    }
                }

                mesh.colors = newColors;
            }
        }
    }
}
