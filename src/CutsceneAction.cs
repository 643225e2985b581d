/*
 * Describes one serialisable cutscene step: a camera pan between two transforms, a dialogue run on
 * a DialogueUI, or a camera fade. BeginAction starts the step for its type. The state then moves
 * from begin to in progress to end, and callers poll ActionState to know when to continue. Pans
 * and fades finish through coroutines the caller must start. Dialogues finish when DialogueMgr
 * raises its end event.
 */
using UnityEngine;
using System.Collections;
using System;
using DialogueSystem;

[System.Serializable]
public class CutsceneAction
{
    [SerializeField]
    protected ActionState m_currentState;
    [SerializeField]
    protected ActionType m_actionType;
    [SerializeField]
    private Transform m_startPos;
    [SerializeField]
    private Transform m_endPos;
    [SerializeField]
    private float m_speed;
    Camera activeCam;

    Vector3 originalPos;

    [SerializeField]
    DialogueType m_dialogueType;
    [SerializeField]
    DialogueSystem.DialogueUI m_targetObject;
    [SerializeField]
    Interactor interactor;
    DialogueSystem.DialogueType m_originalType;

    public ActionState ActionState { get { return m_currentState; } }
    public ActionType ActionType { get { return m_actionType; } }

    public virtual void BeginAction()
    {
        m_currentState = ActionState.begin;
        switch (m_actionType)
        {
            case ActionType.cinematicPanning:
                BeginCam();
                break;

            case ActionType.dialogue:
                BeginDialogue();
                break;

            case ActionType.cinematicFade:
                BeginFade();
                break;
        }
    }

    public virtual void EndAction()
    {
        m_currentState = ActionState.end;
    }

    #region cutsceneDelegates

        void BeginCam()
        {
            m_currentState = ActionState.begin;
            activeCam = CameraMgr.Instance.m_activeCamera;
            originalPos = activeCam.transform.position;
            // Both points are moved to the camera's current depth so the pan keeps the same z.
            // With no start transform, the pan starts from the camera, and the camera's transform
            // stays in m_startPos. m_endPos must be assigned.
            if (m_startPos != null)
                m_startPos.position = new Vector3(m_startPos.position.x, m_startPos.position.y, originalPos.z);
            else
                m_startPos = activeCam.transform;
            m_endPos.position = new Vector3(m_endPos.position.x, m_endPos.position.y, originalPos.z);
            CameraMgr.Instance.CinematicPanCamera(m_startPos.transform.position, m_endPos.transform.position, m_speed);
            m_currentState = ActionState.inProgress;
        }

        public IEnumerator EndCoroutine()
        {
            switch (m_actionType)
            {
                case ActionType.cinematicPanning:
                    activeCam = CameraMgr.Instance.m_activeCamera;
                    // Waits on the camera manager's finished-panning flag, then marks the step
                    // ended. For any other type the routine returns at once and leaves the state
                    // unchanged.
                    yield return new WaitUntil(() => CameraMgr.Instance.isFinishedPanning);
                    EndAction();
                    break;
            }
        }


        void BeginDialogue()
        {
            // Subscribes before Interact, so an end raised during Interact is still caught. The
            // handler removes itself, so it fires once per step.
            DialogueMgr.Instance.EndDialogueHandler += EndDialogueDelegate;
            // The target's dialogue type is swapped for this step and restored in
            // EndDialogueDelegate.
            m_originalType = m_targetObject.DialogueType;
            m_targetObject.DialogueType = m_dialogueType;
            interactor = GameManager.Instance.currentControlledChar;
            DialogueUIMgr.Instance.Init();
            m_targetObject.Interact(interactor);
            m_currentState = ActionState.inProgress;
        }

        void EndDialogueDelegate(object o, EventArgs e)
        {
            DialogueMgr.Instance.EndDialogueHandler -= EndDialogueDelegate;
            m_targetObject.DialogueType = m_originalType;
            EndAction();
        }


        void BeginFade()
        {
            m_currentState = ActionState.begin;
            CameraMgr.Instance.CinematicFade();
        }

        public IEnumerator EndFadeRoutine()
        {
            // Marks the step in progress for any type, but only a fade waits for the camera's
            // finished flag, plays the fade-in and ends.
            m_currentState = ActionState.inProgress;
            if(m_actionType == ActionType.cinematicFade)
            {
                activeCam = CameraMgr.Instance.m_activeCamera;
                yield return new WaitUntil(() => CameraMgr.Instance.isFinished);
                TransitionMgr.Instance.PlayFadeIn();
                EndAction();
            }
        }


    #endregion
}
