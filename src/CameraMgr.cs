/*
 * Keeps one camera of the scene active at a time and drives it: it follows the player within
 * per-frame bounds, plays queued pan sequences for the opening and ending, runs cinematic pans and
 * transition shots, and tweens screen effects on three cameras together. Init gathers every
 * CameraData in the scene, caches the effect components of the follow, cinematic and transition
 * cameras, fills both pan queues from their lists, and then activates the initial camera.
 * FixedUpdate advances whichever pan queue matches the active camera type and then calls
 * FollowTarget, which moves the camera only while the follow camera is active. AdjustCameraSize
 * stores the height and bounds that FollowTarget and CinematicPanCamera read, so a frame's size
 * entry must be applied before those use it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

using UnityEngine.UI;

/// <summary>
/// Per-frame camera settings, matched by m_frameID against Frame.FrameID in AdjustCameraSize;
/// m_frame is not read there.
/// </summary>
[Serializable]
public class CamSizeData
{
    public string m_frameID;
    public Frame m_frame;
    public float m_camSize;
    public float m_camYPosition;
    public float m_leftCamBound;
    public float m_rightCamBound;
}

/// <summary>
/// One step of a pan sequence: the frame to switch to, the two transforms to pan between and the
/// text shown during the pan.
/// </summary>
[Serializable]
public class CameraPanSequenceData
{
    public string m_frameID;
    public Frame m_frame;
    public Transform m_startingPoint;
    public Transform m_endPoint;
    public string m_textDisplay;
}

/// <summary>
/// Where the transition camera is placed, and the text it shows, for one transition type.
/// </summary>
[Serializable]
public class TransitionCameraData
{
    public GameTransitionType m_transitionType;
    public Transform m_frameLocation;
    public string m_dialogueTransition;
}

public class CameraMgr : Singleton<CameraMgr>
{
    /// <summary>
    /// Replaced in Init by every CameraData found in the scene, so entries set in the inspector do
    /// not last past Init.
    /// </summary>
    [SerializeField] private List<CameraData> m_cameraList = new List<CameraData>();
    [SerializeField] private List<CamSizeData> m_cameraSizeList = new List<CamSizeData>();
    [SerializeField] private List<TransitionCameraData> m_transitionCameraDataList = new List<TransitionCameraData>();

    [SerializeField]
    private CameraType m_initialCamera;

    public Camera m_activeCamera;
    public CameraType m_activeCameraType;
    StartMenuSequence m_startMenuSequence;

    /// <summary>
    /// Opening pan steps in play order; PopulateQueue copies them into the queue that FixedUpdate
    /// consumes while the panning camera is active.
    /// </summary>
    public List<CameraPanSequenceData> m_panSequenceDataList = new List<CameraPanSequenceData>();
    public Queue<CameraPanSequenceData> m_panSequenceDataQueue = new Queue<CameraPanSequenceData>();

    /// <summary>
    /// Ending pan steps, consumed the same way while the PanningEnd camera is active.
    /// </summary>
    public List<CameraPanSequenceData> m_panSequenceDataListEnd = new List<CameraPanSequenceData>();
    public Queue<CameraPanSequenceData> m_panSequenceDataQueueEnd = new Queue<CameraPanSequenceData>();

    private Transform m_characterTransform;

    private TextDisplay m_textDisplay;
    private TextDisplayEnd m_textDisplayEnd;
    private TransitionTextDisplay m_transitionTextDisplay;

    CharacterMovement m_characterMovement;

    /// <summary>
    /// Smoothing times for the follow camera's SmoothDamp, set to 0.05 in Init; only the x value is
    /// used.
    /// </summary>
    float m_smoothTimeX;
    float m_smoothTimeY;

    /// <summary>
    /// Clamp range for the follow camera's x and its fixed y, copied from the matching CamSizeData
    /// by AdjustCameraSize.
    /// </summary>
    float m_rightBound;
    float m_leftBound;
    float m_cameraYPosition;

    /// <summary>
    /// Start point and duration of the last cinematic pan, kept so ReturnCinematicCamera can tween
    /// back over the same time.
    /// </summary>
    Vector3 m_StartingPoint;
    float m_tweenDuration;

    /// <summary>
    /// Velocity carried between SmoothDamp calls; only x is used.
    /// </summary>
    private Vector2 m_velocity;

    [HideInInspector]
    public bool m_isTweening;

    /// <summary>
    /// Effects on the follow camera; the next two groups hold the same for the cinematic and
    /// transition cameras. The Smooth, Set and Subtract effect methods write all three groups, so
    /// each of those cameras needs these components.
    /// </summary>
    GrayscaleFX m_grayScaleFX;
    BSC_FX m_basicFX;
    DistortionFX m_distortionFX;

    GrayscaleFX m_grayScaleFXPanning;
    BSC_FX m_basicFXPanning;
    DistortionFX m_distortionFXPanning;

    GrayscaleFX m_grayScaleTransitionCam;
    BSC_FX m_basicFXTransitionCam;
    DistortionFX m_distortionFXTransitionCam;

    /// <summary>
    /// Set false when a cinematic pan starts and true by its completion callback; isFinished does
    /// the same for CinematicFade.
    /// </summary>
    public bool isFinishedPanning;
    public bool isFinished;
   
    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Order matters: the camera list must be filled before the effect loop and before
    /// ActivateCamera, and the opening queue is cleared before refilling so a repeated call does
    /// not add its steps twice.
    /// </summary>
    public void Init()
    {
        m_startMenuSequence = FindObjectOfType<StartMenuSequence>();
        m_characterMovement = FindObjectOfType<CharacterMovement>();
        // Default follow target; SetCameraTarget replaces it.
        m_characterTransform = FindObjectOfType<CharacterMovement>().transform;
        m_textDisplay = FindObjectOfType<TextDisplay>();
        m_textDisplayEnd = FindObjectOfType<TextDisplayEnd>();
        m_transitionTextDisplay = FindObjectOfType<TransitionTextDisplay>();

        m_cameraList.Clear();
        m_panSequenceDataQueue.Clear();

        PopulateList();
        PopulateQueue();
        PopulateQueueEnd();

        // Each camera type matches at most one branch; if several cameras share a type, the last
        // one in the list supplies the effects.
        foreach (CameraData camera in m_cameraList)
        {
            switch (camera.m_cameraType)
            {
                case CameraType.PlayerFollowCamera:
                    m_grayScaleFX = camera.GetComponent<GrayscaleFX>();
                    m_basicFX = camera.GetComponent<BSC_FX>();
                    m_distortionFX = camera.GetComponent<DistortionFX>();
                    break;
            }
            if (camera.m_cameraType == CameraType.CinematicCamera)
            {
                m_grayScaleFXPanning = camera.GetComponent<GrayscaleFX>();
                m_basicFXPanning = camera.GetComponent<BSC_FX>();
                m_distortionFXPanning = camera.GetComponent<DistortionFX>();
            }
            if (camera.m_cameraType == CameraType.TransitionCamera)
            {
                m_grayScaleTransitionCam = camera.GetComponent<GrayscaleFX>();
                m_basicFXTransitionCam = camera.GetComponent<BSC_FX>();
                m_distortionFXTransitionCam = camera.GetComponent<DistortionFX>();
            }
        }
        
        m_smoothTimeX = 0.05f;
        m_smoothTimeY = 0.05f;

        // Sizes the camera to whatever frame FrameMgr has active, if any.
        ActivateCamera(m_initialCamera);
    }

    private void FixedUpdate()
    {

        // A new pan step starts only when the camera has no running tween, which
        // PanCameraWithSequence checks, so steps play one after another.
        if (m_activeCameraType == CameraType.PanningCamera)
        {
            if (m_panSequenceDataQueue.Count > 0)
            {
                PanCameraWithSequence(0.6f);
            }

            // Once the queue is empty, the list and queue are replaced with new empty ones and the
            // title is shown; this check repeats on every fixed step while the panning camera
            // stays active.
            if (Singleton<CameraMgr>.Instance.m_panSequenceDataQueue.Count == 0)
            {
                m_panSequenceDataList = new List<CameraPanSequenceData>();
                m_panSequenceDataQueue = new Queue<CameraPanSequenceData>();
                m_startMenuSequence.ShowTitle();
            }
        }

        if (m_activeCameraType == CameraType.PanningEnd)
        {
            if (m_panSequenceDataQueueEnd.Count > 0)
            {
                PanCameraWithSequenceEnd(0.6f);
            }

            if (Singleton<CameraMgr>.Instance.m_panSequenceDataQueueEnd.Count == 0)
            {
                m_panSequenceDataListEnd = new List<CameraPanSequenceData>();
                m_panSequenceDataQueueEnd = new Queue<CameraPanSequenceData>();
                m_startMenuSequence.ShowTitle();
            }
        }

        // Runs every step; it does nothing unless the follow camera is active.
        FollowTarget(m_characterTransform);
    }

    public void AddCameraToList(CameraData cameraData)
    {
        m_cameraList.Add(cameraData);
    }

    /// <summary>
    /// Enables each camera whose type matches and disables every other one; if several share the
    /// type, the last match becomes m_activeCamera. With no match, all cameras are disabled and
    /// m_activeCamera keeps its old value.
    /// </summary>
    public void ActivateCamera(CameraType cameraType)
    {

        for (int i = 0; i < m_cameraList.Count; i++)
        {
            if (m_cameraList[i].m_cameraType == cameraType)
            {
                m_cameraList[i].gameObject.SetActive(true);
                m_activeCamera = m_cameraList[i].GetComponent<Camera>();
                m_activeCameraType = m_cameraList[i].m_cameraType;
                // Re-applies the current frame's size, height and bounds so the newly active
                // camera picks them up.
                if (Singleton<FrameMgr>.Instance.m_activeFrame != null)
                {
                    AdjustCameraSize(Singleton<FrameMgr>.Instance.m_activeFrame);
                }
                if (m_activeCameraType == CameraType.PanningCamera)
                {
                    Singleton<AudioMgr2>.Instance.playBGM("MusicBox");
                }
            }


            if (m_cameraList[i].m_cameraType != cameraType)
            {
                m_cameraList[i].gameObject.SetActive(false);
            }
        }
    }

    private void PopulateList()
    {
        // FindObjectsOfType returns only active objects, so cameras that are inactive at Init are
        // not listed.
        m_cameraList = FindObjectsOfType<CameraData>().ToList();
    }

    public void PopulateQueue()
    {
        for (int i = 0; i < m_panSequenceDataList.Count; i++)
        {
            m_panSequenceDataQueue.Enqueue(m_panSequenceDataList[i]);
        }
    }

    public void PopulateQueueEnd()
    {
        for (int i = 0; i < m_panSequenceDataListEnd.Count; i++)
        {
            m_panSequenceDataQueueEnd.Enqueue(m_panSequenceDataListEnd[i]);
        }
    }

    /// <summary>
    /// Only x is damped toward the target; y is pinned to the frame height and x is then clamped.
    /// Example: bounds -2 to 5 and a damped x of 7 give x 5. Before any AdjustCameraSize call both
    /// bounds are 0, so x is held at 0.
    /// </summary>
    private void FollowTarget(Transform target)
    {
        if (m_activeCameraType == CameraType.PlayerFollowCamera)
        {
            float posX = Mathf.SmoothDamp(m_activeCamera.transform.position.x, target.position.x, ref m_velocity.x, m_smoothTimeX);
            m_activeCamera.transform.position = new Vector3(posX, m_cameraYPosition, m_activeCamera.transform.position.z);
            m_activeCamera.transform.position = new Vector3(Mathf.Clamp(m_activeCamera.transform.position.x, m_leftBound, m_rightBound), m_activeCamera.transform.position.y, m_activeCamera.transform.position.z);
        }
    }

    /// <summary>
    /// Duration is distance over speed, so the pan moves at a constant rate: points 6 units apart
    /// at speed 0.6 take 10 seconds.
    /// </summary>
    public void PanCamera(Vector3 StartingPoint, Vector3 EndingPoint, float speed)
    {
        Singleton<DialogueSystem.DialogueUIMgr>.Instance.EnableCutsceneUI(true);
        float distBetween = Vector3.Distance(StartingPoint, EndingPoint);
        float tweenDuration = distBetween / speed;

        // The camera is activated before it is positioned so the position and tween apply to the
        // panning camera, not the previous one.
        ActivateCamera(CameraType.PanningCamera);
        m_activeCamera.transform.position = StartingPoint;

        LeanTween.move(m_activeCamera.gameObject, EndingPoint, tweenDuration).setEase(LeanTweenType.linear);
    }

    /// <summary>
    /// Same as PanCamera but on the PanningEnd camera, which is what makes FixedUpdate consume the
    /// ending queue.
    /// </summary>
    public void PanCameraEnd(Vector3 StartingPoint, Vector3 EndingPoint, float speed)
    {
        Singleton<DialogueSystem.DialogueUIMgr>.Instance.EnableCutsceneUI(true);
        float distBetween = Vector3.Distance(StartingPoint, EndingPoint);
        float tweenDuration = distBetween / speed;

        ActivateCamera(CameraType.PanningEnd);
        m_activeCamera.transform.position = StartingPoint;

        LeanTween.move(m_activeCamera.gameObject, EndingPoint, tweenDuration).setEase(LeanTweenType.linear);
    }

    /// <summary>
    /// Starts at the given x but at the current frame height, then eases out to EndingPoint;
    /// isFinishedPanning turns true when the tween completes.
    /// </summary>
    public void CinematicPanCamera(Vector3 StartingPoint, Vector3 EndingPoint, float speed)
    {
        m_StartingPoint = StartingPoint;
        float distBetween = Vector3.Distance(m_StartingPoint, EndingPoint);
        m_tweenDuration = distBetween / speed;
        isFinishedPanning = false;
        ActivateCamera(CameraType.CinematicCamera);
        m_activeCamera.transform.position = new Vector3(m_StartingPoint.x, m_cameraYPosition, m_activeCamera.transform.position.z);

        LeanTween.move(m_activeCamera.gameObject, EndingPoint, m_tweenDuration).setEase(LeanTweenType.easeOutQuad).setOnComplete(finishedPanning);
    }

    /// <summary>
    /// Timed chain: fade out, switch to the follow camera at 2 s, fade in at 2.3 s, and mark
    /// isFinished at 2.4 s.
    /// </summary>
    public void CinematicFade()
    {
        isFinished = false;
        Singleton<TransitionMgr>.Instance.PlayFadeOut();
        LeanTween.delayedCall(2, ActivatePlayerFollowCamera);
        LeanTween.delayedCall(2.3f, Singleton<TransitionMgr>.Instance.PlayFadeIn);
        LeanTween.delayedCall(2.4f, finishedReturning);
    }

    /// <summary>
    /// Tweens back to the saved start x and frame height after a 2 s delay, over the same duration
    /// as the outgoing pan.
    /// </summary>
    void ReturnCinematicCamera()
    {
        LeanTween.move(m_activeCamera.gameObject, new Vector3(m_StartingPoint.x, m_cameraYPosition, m_activeCamera.transform.position.z), m_tweenDuration).setDelay(2f).setEase(LeanTweenType.easeOutQuad).
           setOnComplete(ActivatePlayerFollowCamera).
           setOnComplete(finishedPanning);
    }

    void ActivatePlayerFollowCamera()
    {
        ActivateCamera(CameraType.PlayerFollowCamera);
    }

    void finishedPanning()
    {
        isFinishedPanning = true;
    }

    void finishedReturning()
    {
        isFinished = true;
    }

    /// <summary>
    /// Does nothing while the active camera is still tweening. Otherwise it applies the head step
    /// in order (text fade, camera size, frame change, text), starts its pan and dequeues it. Peek
    /// throws on an empty queue, so callers check Count first as FixedUpdate does.
    /// </summary>
    public void PanCameraWithSequence(float cameraSpeed)
    {
        if (!LeanTween.isTweening(m_activeCamera.gameObject))
        {
            m_textDisplay.textFade(m_panSequenceDataQueue.Peek().m_frameID);
            AdjustCameraSize(m_panSequenceDataQueue.Peek().m_frame);
            Singleton<FrameMgr>.Instance.ChangeFrame(m_panSequenceDataQueue.Peek().m_frame);
            m_textDisplay.displayText(m_panSequenceDataQueue.Peek().m_textDisplay);
            PanCamera(
                m_panSequenceDataQueue.Peek().m_startingPoint.position,
                m_panSequenceDataQueue.Peek().m_endPoint.position,
                cameraSpeed
                );
            m_panSequenceDataQueue.Dequeue();
        }
    }
    /// <summary>
    /// Ending counterpart, using the end queue and TextDisplayEnd.
    /// </summary>
    public void PanCameraWithSequenceEnd(float cameraSpeed)
    {
        if (!LeanTween.isTweening(m_activeCamera.gameObject))
        {
            m_textDisplayEnd.textFade(m_panSequenceDataQueueEnd.Peek().m_frameID);
            AdjustCameraSize(m_panSequenceDataQueueEnd.Peek().m_frame);
            Singleton<FrameMgr>.Instance.ChangeFrame(m_panSequenceDataQueueEnd.Peek().m_frame);
            m_textDisplayEnd.displayText(m_panSequenceDataQueueEnd.Peek().m_textDisplay);
            PanCameraEnd(
                m_panSequenceDataQueueEnd.Peek().m_startingPoint.position,
                m_panSequenceDataQueueEnd.Peek().m_endPoint.position,
                cameraSpeed
                );
            m_panSequenceDataQueueEnd.Dequeue();
        }
    }

    /// <summary>
    /// Applies the first CamSizeData whose id equals the frame's FrameID to the active camera and
    /// stores its height and bounds; with no match nothing changes and the previous bounds stay.
    /// Example: size 5, y 1 and bounds -3 to 8 make FollowTarget keep y at 1 and x between -3 and
    /// 8.
    /// </summary>
    public void AdjustCameraSize(Frame activeFrame)
    {
        foreach (CamSizeData camSize in m_cameraSizeList)
        {
            if (activeFrame.FrameID == camSize.m_frameID)
            {
                m_activeCamera.orthographicSize = camSize.m_camSize;
                m_cameraYPosition = camSize.m_camYPosition;
                m_leftBound = camSize.m_leftCamBound;
                m_rightBound = camSize.m_rightCamBound;
                break;
            }
        }
    }

    /// <summary>
    /// Starts three 2-second tweens, one from each camera's current amount to targetValue; every
    /// update goes through SetGrayScaleAmount, which writes the same value to all three cameras.
    /// </summary>
    public void SmoothGreyScaleEffect(float targetValue)
    {
        LeanTween.value(this.gameObject, SetGrayScaleAmount, m_grayScaleFX.GrayScaleAmount, targetValue, 2);
        LeanTween.value(this.gameObject, SetGrayScaleAmount, m_grayScaleFXPanning.GrayScaleAmount, targetValue, 2);
        LeanTween.value(this.gameObject, SetGrayScaleAmount, m_grayScaleTransitionCam.GrayScaleAmount, targetValue, 2);
    }

    /// <summary>
    /// Same pattern for distortion through SetDistortionAmount.
    /// </summary>
    public void SmoothDistortionEffect(float targetValue)
    {
        LeanTween.value(this.gameObject, SetDistortionAmount, m_distortionFX.Amount, targetValue, 2);
        LeanTween.value(this.gameObject, SetDistortionAmount, m_distortionFXPanning.Amount, targetValue, 2);
        LeanTween.value(this.gameObject, SetDistortionAmount, m_distortionFXTransitionCam.Amount, targetValue, 2);
    }

    public void SetCameraTarget(Transform target)
    {
        m_characterTransform = target;
    }

    /// <summary>
    /// Acts only while the follow camera is active and its grayscale is below 0.8; each accepted
    /// call also halves the character's Weight, so 4 becomes 2. The check comes before the
    /// addition, so 0.7 plus 0.2 ends at 0.9.
    /// </summary>
    public void AddGraysScaleAmount(float amount)
    {
        if (m_activeCameraType == CameraType.PlayerFollowCamera)
        {
            if (m_grayScaleFX.GrayScaleAmount < 0.8f)
            {
                m_grayScaleFX.GrayScaleAmount += amount;
                m_characterMovement.Weight = m_characterMovement.Weight * 0.5f;
            }
           
        }

    }

    /// <summary>
    /// Lowers all three cameras by 0.2 with no lower limit.
    /// </summary>
    public void SubtractGrayScaleAmount()
    {
        m_grayScaleFX.GrayScaleAmount -= 0.2f;
        m_grayScaleFXPanning.GrayScaleAmount -= 0.2f;
        m_grayScaleTransitionCam.GrayScaleAmount -= 0.2f;
    }

    public void SetDistortionAmount(float amount)
    {
        m_distortionFX.Amount = amount;
        m_distortionFXPanning.Amount = amount;
        m_distortionFXTransitionCam.Amount = amount;
    }

    public void SetGrayScaleAmount(float amount)
    {
        m_grayScaleFX.GrayScaleAmount = amount;
        m_grayScaleFXPanning.GrayScaleAmount = amount;
        m_grayScaleTransitionCam.GrayScaleAmount = amount;
    }

    /// <summary>
    /// ActivateCamera first sizes the transition camera to the active frame, then each entry of the
    /// matching type sets its position, the fixed size 2.5 and its text; if several match, the last
    /// entry's values stay.
    /// </summary>
    public void GoToTransition(GameTransitionType transition)
    {
        Singleton<TransitionMgr>.Instance.PlayFadeIn();
        ActivateCamera(CameraType.TransitionCamera);
        foreach (TransitionCameraData frame in m_transitionCameraDataList)
        {
            if (frame.m_transitionType == transition)
            {
                m_activeCamera.transform.position = frame.m_frameLocation.position;
                m_activeCamera.orthographicSize = 2.5f;
                m_transitionTextDisplay.displayTransitionText(frame.m_dialogueTransition);
            }
        }
    }

    /// <summary>
    /// Cancels any tween on the active camera, such as a running pan, before ramping brightness
    /// from 0 to 1 over 1.2 s; SetBrightness changes only the follow camera's BSC_FX.
    /// </summary>
    public void StartFadeToBlack()
    {
        LeanTween.cancel(m_activeCamera.gameObject);
        LeanTween.value(m_activeCamera.gameObject, SetBrightness, 0f, 1f, 1.2f);
    }

    void SetBrightness(float b)
    {
        m_basicFX.BrightnessAmount = b;
    }
}
