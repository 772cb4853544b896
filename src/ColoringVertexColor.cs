/*
 * Tints the vertex colours of every mesh under this object toward one colour, starting on Awake.
 * The work is spread over frames: a single budget of pointsPerFrame vertices is spent across all
 * meshes, and the coroutine waits for end of frame each time it runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColoringVertexColor : MonoBehaviour {
	[SerializeField]
	private Color color = Color.red;
	[SerializeField]
	private int pointsPerFrame = 100;
	[SerializeField]
	private float colorWeight = 0.5f;
	public void Awake() {
		Coloring();
	}

	public void Coloring() {
		StartCoroutine(ColoringPerFrame());
	}

	IEnumerator ColoringPerFrame() {
		MeshFilter[] meshes = GetComponentsInChildren<MeshFilter>();
		int pointsRemainInThisFrame = pointsPerFrame;
		foreach (MeshFilter item in meshes) {
			// Reading MeshFilter.mesh gives this renderer its own mesh instance, so the edit does
			// not reach the shared mesh asset.
			Mesh mesh = item.mesh;
			if (mesh != null) {
				var vertices = mesh.vertices;

				Color[] actualColor = mesh.colors;
				Color[] newColors = new Color[vertices.Length];
				for (int i = 0; i < vertices.Length; i++) {
					// A weight of 0.5 moves halfway to the tint; white with red gives (1, 0.5,
					// 0.5). A mesh with no stored colours counts as white.
					newColors[i] = Color.Lerp(i < actualColor.Length ? actualColor[i] : Color.white, color, colorWeight);
					pointsRemainInThisFrame --;
					// With 100 per frame, a 250-vertex mesh pauses after vertices 100 and 200 and
					// finishes in the third frame; its colours are assigned only once the whole
					// mesh is done.
					if (pointsRemainInThisFrame <= 0) {
						yield return new WaitForEndOfFrame();
						pointsRemainInThisFrame = pointsPerFrame;
					}
				}
				mesh.colors = newColors;
			}
		}
	}
}
