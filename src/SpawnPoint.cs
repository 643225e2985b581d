/*
 * A spawn point inside a frame that also works as a door. Interact plays its sound, then asks
 * FrameMgr to move to the next sequence if NextSequenceTarget is set, or otherwise to the linked
 * target. target can be set by hand or filled in by FrameMgr.InitFrames. Its prompt text defaults
 * to the target frame's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SpawnPoint : MonoBehaviour,IInteractable
{
    public TransitionType m_transitionType;

    public SpawnPoint NextSequenceTarget;
    public SpawnPoint target;

    private Frame parentFrame;

    [SerializeField] private CanvasGroup m_canvasgroup;
    [SerializeField] private Text m_textBox;


    AudioSrcObject aso;

    /// <summary>
    /// Also called from Start, so the parent frame, audio and prompt references are cached and the
    /// prompt is hidden both on startup and whenever the point is disabled.
    /// </summary>
    private void OnDisable()
    {
        aso = GetComponent<AudioSrcObject>();
        parentFrame = GetComponentInParent<Frame>();
        m_canvasgroup = GetComponentInChildren<CanvasGroup>();
        m_textBox = GetComponentInChildren<Text>();

        if(m_canvasgroup != null)
        {
            m_canvasgroup.alpha = 0;
        }
    }

    void Start()
    {
        OnDisable();
    }

    public void DisablePrompt()
    {
        if (m_canvasgroup != null)
        {
            m_canvasgroup.alpha = 0;
        }
    }

    /// <summary>
    /// Empty prompt text is filled in as "To " plus the target frame's name; this needs target to
    /// be set.
    /// </summary>
    public void EnablePrompt()
    {
        if (m_canvasgroup != null)
        {
            m_canvasgroup.alpha = 1;
        }

        if (m_textBox != null)
        {
            if (m_textBox.text == string.Empty || m_textBox.text.Length == 0)
            {
                m_textBox.text = "To " + target.parentFrame.FrameName;
            }
        }
    }

    /// <summary>
    /// NextSequenceTarget takes priority over target.
    /// </summary>
    public void Interact(Interactor source)
    {
        if (aso != null)
            aso.playAudio();

        if (NextSequenceTarget != null)
        {
            FrameMgr.Instance.ChangeSequence(NextSequenceTarget);
        }
        else
        {
            FrameMgr.Instance.ChangeFrame(target);
        }
    }

    public Frame GetFrame()
    {
        return parentFrame;
    }

    public bool Active()
    {
        return true;
    }

    public void ActivateFollow()
    {
        PauseGame.Paused = false;
        PauseGame.StartScreenPause = false;
        CameraMgr.Instance.ActivateCamera(CameraType.PlayerFollowCamera);
    }

    IEnumerator ActivateTransition(GameTransitionType gTT)
    {
        Debug.Log("1: " + gTT);
        yield return new WaitForSeconds(2f);
        Debug.Log(gTT);
    }
}
