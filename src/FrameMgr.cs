/*
 * Manages which Frame is on screen and which Sequence (day) is active. Start initialises the file
 * reader and dialogue, then InitFrames links neighbouring spawn points across the grid and hides
 * every layer. InitMgr then chooses the starting sequence and frame. ChangeFrame(SpawnPoint)
 * unloads the current frame, and LoadFrame shows the layers the active sequence lists for the
 * target frame and moves the player there. ChangeSequence moves to another Sequence and fires
 * ChangeSequenceEvent. isChangingFrame blocks a change that starts while another is in progress.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(Fader))]
public class FrameMgr : Singleton<FrameMgr>
{
    /// <summary>
    /// Always the character GameManager currently controls, so frame changes move whoever was
    /// switched in by ChangeCharacter.
    /// </summary>
    [SerializeField] private GameObject Player { get { return Singleton<GameManager>.Instance.currentControlledChar.gameObject; } }

    [SerializeField] public Sequence m_activeSequence;
    [SerializeField] private List<Sequence> Sequence;

    private Fader m_fader;

    /// <summary>
    /// Five rows by default, each holding the frames of one grid row from left to right.
    /// </summary>
    [SerializeField] private FrameData frameMatrix = new FrameData(5);
    public Frame m_activeFrame;
    
    /// <summary>
    /// Set at the start of a frame change and cleared when the load finishes; a change that arrives
    /// meanwhile is dropped.
    /// </summary>
    private bool isChangingFrame;
    
    public SpawnPoint m_startingPoint;
    public SpawnPoint m_constStartingPoint;

    public event System.EventHandler ChangeSequenceEvent;

    // Start is called before the first frame update
    void Start()
    {
        // Runs in this order: file reader, dialogue, frame links, then manager setup, because
        // InitMgr loads dialogue for the starting sequence.
        Singleton<FileReader>.Instance.Init();
        Singleton<DialogueMgrold>.Instance.Init();
        InitFrames();
        InitMgr();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// An empty sequence ID picks the first sequence; otherwise the sequence with the matching ID
    /// is picked. If none matches, FirstOrDefault returns null.
    /// </summary>
    public void InitMgr()
    {
        m_fader = GetComponent<Fader>();

        if (Sequence.Count == 0) { Debug.Log("Sequence list not set up."); return; }

        if (m_activeSequence.sequenceID == string.Empty) { m_activeSequence = Sequence[0]; }
        else { m_activeSequence = Sequence.Where(s => s.sequenceID == m_activeSequence.sequenceID).FirstOrDefault(); }

        // When no frame is assigned, the first frame listed for the sequence is used.
        if (m_activeFrame == null) { m_activeFrame = m_activeSequence.Frames[0].frame; }

        ChangeFrame(m_startingPoint);

        LoadFrame();
    }
    

    //Sets up the Frame Matrix's Target Variables for Transitions
    public void InitFrames()
    {
        for (int r = 0; r < frameMatrix.rows.Length; r++) //NUMBER OF ROWS
        {
            for (int i = 0; i < frameMatrix.rows[r].row.Length; i++)
            {
                Frame frame = frameMatrix.rows[r].row[i];
                int rowLength = frameMatrix.rows[r].row.Length;

                // A null cell ends that row, so frames placed after a gap are not linked or
                // unloaded.
                if (frame == null) { break; }

                foreach (SpawnPoint sp in frame.spawnpointList)
                {
                    if (sp.target != null) { continue; }

                    switch (sp.m_transitionType)
                    {
                        case TransitionType.left:
                            if (i - 1 >= 0 && sp.target == null)
                            {
                                sp.target = frameMatrix.rows[r].row[i - 1].GetSpawnpoint(TransitionType.right);
                            }
                            break;
                        case TransitionType.right:
                            if (i + 1 < rowLength && frameMatrix.rows[r].row[i + 1] != null && sp.target == null)
                            {
                                sp.target = frameMatrix.rows[r].row[i + 1].GetSpawnpoint(TransitionType.left);
                            }
                            break;
                        case TransitionType.up:
                            // For example, an "up" point at row 2, column 3 is linked to the
                            // "down" point at row 1, column 3, if that row has a column 3 and the
                            // cell is filled.
                            if (r - 1 >= 0 && i < frameMatrix.rows[r - 1].row.Length && frameMatrix.rows[r - 1].row[i] != null && sp.target == null)
                            {
                                sp.target = frameMatrix.rows[r - 1].row[i].GetSpawnpoint(TransitionType.down);
                            }
                            break;
                        case TransitionType.down:
                            if (r + 1 < frameMatrix.rows.Length && i < frameMatrix.rows[r + 1].row.Length && frameMatrix.rows[r + 1].row[i] != null && sp.target == null)
                            {
                                sp.target = frameMatrix.rows[r + 1].row[i].GetSpawnpoint(TransitionType.up);
                            }
                            break;
                        default:
                            break;

                    }
                }
                // Every layer starts hidden; LoadFrame or ChangeFrame later turns on the layers
                // that are needed.
                frame.UnloadAllLayers();
            }
        }
    }

    /// <summary>
    /// Moves to the sequence after the current one. On the last sequence it stays where it is but
    /// still changes the frame and fires the event.
    /// </summary>
    public void ChangeSequence(SpawnPoint target)
    {
        Debug.Log("Changing sequence...");

        int index = Sequence.FindIndex(s => s.sequenceID == m_activeSequence.sequenceID);

        if (index + 1 < Sequence.Count)
        {
            m_activeSequence = Sequence[index + 1];
        }

        ChangeFrame(target);

        System.EventArgs eArgs = new System.EventArgs();

        ChangeSequenceEvent(this, eArgs);
    }

    /// <summary>
    /// An unknown ID makes FindIndex return -1, and indexing with -1 throws. The catch then only
    /// logs, leaving the sequence unchanged.
    /// </summary>
    public void ChangeSequence(string sequenceID)
    {
        try
        {
            int index = Sequence.FindIndex(s => s.sequenceID == sequenceID);

            m_activeSequence = Sequence[index];

            ChangeFrame(m_constStartingPoint);

            System.EventArgs eArgs = new System.EventArgs();

            ChangeSequenceEvent(this, eArgs);
        }
        catch
        {
            Debug.Log("no sequence here");
        }       
    }

    //Change the Active Frame to the Target Frame
    public void ChangeFrame(SpawnPoint target)
    {
        if (isChangingFrame || target == null)
        {
            return;
        }

        isChangingFrame = true;
        
        Singleton<TransitionMgr>.Instance.m_fadeState = FadeState.FadeIn;
        UnloadFrame();

        //Target Frame is Found
        //Set the Spawnpoint/Position to the Target SpawnPoint
        
        m_startingPoint = target;

        LoadFrame();

        Singleton<CameraMgr>.Instance.AdjustCameraSize(m_activeFrame);

        Singleton<AudioMgr2>.Instance.playAmbient(m_activeFrame);
    }

    /// <summary>
    /// Changes the frame without moving the player. It looks up the frame by FrameID in the active
    /// sequence; a frame that is not listed gets only the global layers.
    /// </summary>
    public void ChangeFrame(Frame targetFrame)
    {
        if (isChangingFrame) { return; }

        UnloadFrame();

        Singleton<TransitionMgr>.Instance.m_fadeState = FadeState.FadeIn;

        m_activeFrame = targetFrame;

        SequenceData sData = m_activeSequence.Frames
            .Where(sd => sd.frame.FrameID == targetFrame.FrameID).FirstOrDefault();

        // All layers are hidden first, so the layers that follow are added to a blank frame.
        m_activeFrame.UnloadAllLayers();

        //if not found, layers = globallayers
        if (sData == null)
        {
            if(m_activeSequence.GlobalActiveLayers.Count > 0)
                m_activeFrame.LoadLayers(m_activeSequence.GlobalActiveLayers);

            isChangingFrame = false;
            return;
        }

        //load global layers for each frame 
        if (!sData.@override)
        {
            // With override off, the frame shows its Default layer plus the sequence's global
            // layers before its own layers. With override on, only its own ActiveLayers are shown.
            sData.frame.LoadLayer(LayerType.Default);
            sData.frame.LoadLayers(m_activeSequence.GlobalActiveLayers);
        }

        //load additional layers
        if (sData.ActiveLayers.Count > 0)
            sData.frame.LoadLayers(sData.ActiveLayers);


        m_activeFrame = sData.frame;

        Singleton<CameraMgr>.Instance.AdjustCameraSize(m_activeFrame);

        Singleton<AudioMgr2>.Instance.playAmbient(m_activeFrame);

        isChangingFrame = false;
    }

    /// <summary>
    /// Hides the outgoing frame's layers; nothing happens before the first frame is set.
    /// </summary>
    private void UnloadFrame()
    {
        if (m_activeFrame != null)
        {
            m_activeFrame.UnloadAllLayers();
        }
    }

    /// <summary>
    /// Points the dialogue at the active sequence's ID and clears old dialogue. It then shows the
    /// layers of the frame that owns m_startingPoint and places the player on it. Both return paths
    /// clear isChangingFrame.
    /// </summary>
    private void LoadFrame()
    {
        Singleton<DialogueMgrold>.Instance.CurrentBlockID = m_activeSequence.sequenceID;
        Singleton<DialogueMgrold>.Instance.ClearAllDialogue();

        SequenceData sData = m_activeSequence.Frames
            .Where(sd => sd.frame.FrameID == m_startingPoint.GetFrame().FrameID).FirstOrDefault();

        if (sData == null)
        {
            m_activeFrame = m_startingPoint.GetFrame();
            m_activeFrame.UnloadAllLayers();

            if (m_activeSequence.GlobalActiveLayers.Count > 0)
            {
                m_activeFrame.LoadLayers(m_activeSequence.GlobalActiveLayers);
            }
            Player.transform.position = m_startingPoint.transform.position;
            isChangingFrame = false;
            return;
        }
        
        sData.frame.UnloadAllLayers();

        if (!sData.@override)
        {
            sData.frame.LoadLayer(LayerType.Default);
            sData.frame.LoadLayers(m_activeSequence.GlobalActiveLayers);
        }

        if (sData.ActiveLayers.Count > 0)
        {
            sData.frame.LoadLayers(sData.ActiveLayers);
        }

        m_activeFrame = sData.frame;

        //Placing the Player to the New SpawnPoint
        Player.transform.position = m_startingPoint.transform.position;

        isChangingFrame = false;
    }
}
