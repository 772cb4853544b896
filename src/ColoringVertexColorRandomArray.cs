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
        SkinnedMeshRenderer[] meshFilters = GetComponentsInChildren<SkinnedMeshRenderer>();
        int pointsRemainInThisFrame = pointsPerFrame;

        foreach (SkinnedMeshRenderer meshFilter in meshFilters)
        {
            Mesh mesh = meshFilter.sharedMesh;

            if (mesh != null)
            {
                Vector3[] vertices = mesh.vertices;
                Color[] actualColor = mesh.colors;

                Color[] newColors = new Color[vertices.Length];

                for (int i = 0; i < vertices.Length; i++)
                {
                    // actualColor has one entry per vertex only if the mesh already carries vertex
                    // colours; with colorWeight 0.5 the result is the midpoint of old colour and
                    // tint.
                    newColors[i] =  Color.Lerp(actualColor[i], color, colorWeight);                    

                    pointsRemainInThisFrame--;

                    // Counts vertices across all meshes, so with pointsPerFrame 100 a 250-vertex
                    // mesh yields twice before its colours are written.
                    if (pointsRemainInThisFrame <= 0)
                    {
                        yield return new WaitForEndOfFrame();

                        pointsRemainInThisFrame = pointsPerFrame;
                    }
                }

                // Writes to sharedMesh, so every renderer sharing this mesh asset sees the new
                // colours.
                mesh.colors = newColors;
            }
        }
    }
}
