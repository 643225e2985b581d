/*
 * Serializable wrapper holding an ordered list of layer types.
 */
using System.Collections.Generic;

[System.Serializable]
public class LayerListData
{
	public List<LayerType> Layers = new List<LayerType>();
}
