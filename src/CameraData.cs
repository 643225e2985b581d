/*
 * Marks a camera object with its CameraType so CameraMgr can find and switch it.
 */
using UnityEngine;

public class CameraData : MonoBehaviour
{
   public CameraType m_cameraType;
}
