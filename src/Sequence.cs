/*
 * Describes a sequence: its ID, the layers shown in every frame, and per-frame entries. Each entry
 * adds its own layers or, with override set, replaces the defaults.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SequenceData
{
    public bool            @override;
    public Frame           frame;
    public List<LayerType> ActiveLayers;
}

[System.Serializable]
public class Sequence
{
    public string               sequenceID;
    public List<LayerType>      GlobalActiveLayers;
    public List<SequenceData>   Frames;
}
