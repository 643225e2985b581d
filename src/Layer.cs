/*
 * Marks a child object of a Frame with a LayerType, so that Frame can show or hide it by type.
 */
using UnityEngine;

public class Layer : MonoBehaviour
{
    public LayerType m_layerType;
}
