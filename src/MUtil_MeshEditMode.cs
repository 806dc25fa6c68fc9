/*
 * Enumerates three mesh edit modes: vertices, faces and edges, valued 0 to 2.
 */
using UnityEngine;
public enum MUtil_MeshEditMode{
	vertices
	,faces
	,edges
}
