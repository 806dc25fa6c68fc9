/*
 * Enumerates three UV channels: uv, uv1 and uv2, valued 0 to 2.
 */
using UnityEngine;
public enum UVType{
	uv,
	uv1,
	uv2,
}
