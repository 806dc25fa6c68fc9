/*
 * Records which baked lightmap textures the mesh renderers under a root object use, and later
 * re-attaches them by appending those textures to the scene's lightmap list. GenerateLightmapInfo
 * must run first, while the baked lightmaps are loaded, to fill the two serialized arrays.
 * SetLightMap then shifts each stored index past the lightmaps already in the scene and writes the
 * index and scale-offset back onto the recorded renderers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
[ExecuteInEditMode]
public class PrefabLightmapData
{
    /// <summary>
    /// One entry per lightmapped renderer; its lightmapIndex points into m_Lightmaps, not into the
    /// scene's lightmap list.
    /// </summary>
    [SerializeField] private RendererInfo[] m_RendererInfo;
 
    /// <summary>
    /// Each texture appears once, and its position here is the local index that the renderer
    /// entries store.
    /// </summary>
    [SerializeField] private Texture2D[] m_Lightmaps;

    [Serializable]
    private struct RendererInfo
    {
        public Renderer renderer;
        /// <summary>
        /// Local index into m_Lightmaps; SetLightMap adds the scene's lightmap count to it before
        /// it is applied.
        /// </summary>
        public int lightmapIndex;
        public Vector4 lightmapOffsetScale;
    }

    public static void SetLightMap(PrefabLightmapData data, GameObject prefab)
    {
        // With nothing recorded, the scene's lightmaps are left as they are.
        if (data.m_RendererInfo == null || data.m_RendererInfo.Length == 0)
            return;

        // Merge light maps.
        var lightmaps = LightmapSettings.lightmaps;
        // Room for the existing lightmaps plus the stored ones, e.g. 3 existing and 2 stored give
        // 5 slots.
        var combinedLightmaps = new LightmapData[lightmaps.Length + data.m_Lightmaps.Length];

        // Existing lightmaps stay in front, so indices already used by other renderers in the
        // scene keep pointing at the same textures.
        lightmaps.CopyTo(combinedLightmaps, 0);
        for (int i = 0; i < data.m_Lightmaps.Length; i++)
        {
            // Stored texture i lands at slot i plus the existing count, which is the same offset
            // passed to ApplyRendererInfo.
            combinedLightmaps[i + lightmaps.Length] = new LightmapData();
            combinedLightmaps[i + lightmaps.Length].lightmapColor = data.m_Lightmaps[i];
        }

        // Apply big lightmaps to the prefab.
        ApplyRendererInfo(data.m_RendererInfo, lightmaps.Length, prefab);
        LightmapSettings.lightmaps = combinedLightmaps;
    }

    static void ApplyRendererInfo(RendererInfo[] infos, int lightmapOffsetIndex, GameObject prefab)
    {
        // Each stored info goes to the renderer it was recorded from (an instance of the prefab
        // holds its own renderers there), so unlit and non-mesh renderers keep their own values.
        for (int i = 0; i < infos.Length; i++)
        {
            var info = infos[i];
            // Example: stored index 1 with 3 lightmaps already in the scene gives index 4, the
            // slot where that texture was copied.
            info.renderer.lightmapIndex = info.lightmapIndex + lightmapOffsetIndex;

            info.renderer.lightmapScaleOffset = info.lightmapOffsetScale;
        }
    }

    public static void GenerateLightmapInfo(PrefabLightmapData data, GameObject root)
    {
        var rendererInfos = new List<RendererInfo>();
        var lightmaps = new List<Texture2D>();
        GenerateLightmapInfo(root, rendererInfos, lightmaps);
        // Replaces any previously recorded arrays rather than adding to them.
        data.m_RendererInfo = rendererInfos.ToArray();
        data.m_Lightmaps = lightmaps.ToArray();
    }


    static void GenerateLightmapInfo(GameObject root, List<RendererInfo> rendererInfos, List<Texture2D> lightmaps)
    {
        // By default this call returns only the MeshRenderers on active objects, so inactive
        // children are not recorded.
        var renderers = root.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer renderer in renderers)
        {
            // An index of -1 marks a renderer that does not use a lightmap, so it gets no entry.
            if (renderer.lightmapIndex != -1)
            {
                RendererInfo info = new RendererInfo();
                info.renderer = renderer;
                info.lightmapOffsetScale = renderer.lightmapScaleOffset;

                Texture2D lightmap = LightmapSettings.lightmaps[renderer.lightmapIndex].lightmapColor;
                // IndexOf keeps the texture list free of duplicates; renderers that share a
                // lightmap share one local index, and a texture not yet seen is appended and takes
                // the current count as its index.
                info.lightmapIndex = lightmaps.IndexOf(lightmap);
                if (info.lightmapIndex == -1)
                {
                    info.lightmapIndex = lightmaps.Count;
                    lightmaps.Add(lightmap);
                }

                rendererInfos.Add(info);
            }
        }
    }
}
