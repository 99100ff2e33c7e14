/*
 * Bundles a vertex count, vertex, UV and color arrays and the MeshGenerator for
 * MeshGeneratorDelegate handlers. As a struct it is copied per call, but the arrays inside stay
 * shared.
 */
using UnityEngine;
using Spine.Unity;

namespace Spine.Unity {
	public struct MeshGeneratorBuffers {
		public int vertexCount;
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;

		public MeshGenerator meshGenerator;
	}

	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);
}
