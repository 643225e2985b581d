/*
 * Represents one screen area. Awake collects its SpawnPoint and Layer children once. Each Layer is
 * then switched on or off by its LayerType, either one at a time, from a list, or all together.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class Frame : MonoBehaviour
{
    [SerializeField]private string m_frameID;

    [SerializeField]private string m_frameName;

    public string FrameID { get { return m_frameID; } }

    public string FrameName { get { return m_frameName; } }

    private List<Layer> LayerList;

    public List<SpawnPoint> spawnpointList;

    void Awake()
    {
        // GetComponentsInChildren without an argument skips inactive children, so only layers and
        // spawn points active at Awake are collected.
        spawnpointList = GetComponentsInChildren<SpawnPoint>().ToList();
        LayerList = GetComponentsInChildren<Layer>().ToList();
    }

    /// <summary>
    /// Returns the first spawn point with that transition type, or null when there is none.
    /// </summary>
    public SpawnPoint GetSpawnpoint(TransitionType type) {

        return spawnpointList.Find(sp => sp.m_transitionType == type);
    }

    /// <summary>
    /// When several layers share a type, only the first one found is shown. A type with no layer is
    /// ignored.
    /// </summary>
    public void LoadLayer(LayerType layerType)
    {
        Layer layer = LayerList.Find(l => l.m_layerType == layerType);

        if (layer == null) { return; }

        layer.gameObject.SetActive(true);
    }

    public void LoadLayers(List<LayerType> layerTypes)
    {
        foreach(LayerType type in layerTypes)
        {
            LoadLayer(type);
        }
    }

    public void LoadAllLayers()
    {
        foreach (Layer layer in LayerList)
        {
            layer.gameObject.SetActive(true);
        }
    }

    public void UnloadLayer(LayerType layerType)
    {        
        Layer layer = LayerList.Find(l => l.m_layerType == layerType);

        if (layer == null) { return; }

        layer.gameObject.SetActive(false);
    }

    public void UnloadLayers(List<LayerType> layerTypes)
    {
        foreach (LayerType type in layerTypes)
        {
            UnloadLayer(type);
        }
    }

    public void UnloadAllLayers()
    {
        foreach (Layer layer in LayerList)
        {
            layer.gameObject.SetActive(false);
        }
    }
}
