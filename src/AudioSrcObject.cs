/*
 * Plays AudioMgr2's shared audioDoor source, which Init never assigns.
 */
using UnityEngine;

public class AudioSrcObject : MonoBehaviour
{
	public void playAudio()
	{
		AudioMgr2.Instance.audioDoor.Play();
	}
}
