/*
 * Places the character at spawn points by frame: frame k uses point 2k when entered going forward
 * and 2k+1 when entered going back. Next, Prev and LoadFrame set the index, flag the Fader, stop
 * movement and call MoveChar 1.5 seconds later to teleport and re-enable the character.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Fader))]
public class SceneMgr : Singleton<SceneMgr>
{
    List<Vector3> frameSpawnPoints;
    [SerializeField] List<Transform> spawnPoints;
    public int m_currentIndex;
    CharacterMovement m_mainChar;
    Fader m_fader;

    void Start()
    {
        InitMgr();
    }

    public void InitMgr()
    {
        m_mainChar = FindObjectOfType<CharacterMovement>();
        m_fader = GetComponent<Fader>();

        MoveChar();
    }

    public void NextFrame()
    {
        // The last frame's forward point is at Count-2; from there nothing happens.
        if (m_currentIndex < spawnPoints.Count - 2)
        {
            if (m_currentIndex % 2 != 0)
            {
                m_currentIndex++;
            }
            else
            {
                m_currentIndex += 2;
            }

            m_fader.sceneEnding = true;
            m_mainChar.enabled = false;
            Invoke("MoveChar", 1.5f);
        }
    }

    public void PrevFrame()
    {
        if (m_currentIndex > 0)
        {
            m_currentIndex--;

            m_fader.sceneEnding = true;
            m_mainChar.enabled = false;
            Invoke("MoveChar", 1.5f);
        }
    }

    public void LoadFrame(int index)
    {
        if (index >= 0 && index < spawnPoints.Count)
        {
            m_currentIndex = index;

            m_fader.sceneEnding = true;
            m_mainChar.enabled = false;
            Invoke("MoveChar", 1.5f);
        }
    }

    void MoveChar()
    {
        m_mainChar.transform.position = spawnPoints[m_currentIndex].position;
        m_mainChar.enabled = true;

        // Settles on the frame's even index: with six points, PrevFrame from 4 gives 3, the
        // character spawns at point 3 and the index becomes 2.
        if (m_currentIndex % 2 != 0)
        {
            m_currentIndex--;
        }
    }
}
