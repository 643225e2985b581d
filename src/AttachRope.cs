/*
 * Spawns a string monster and, once doneTalking is set and the game is not paused, attaches a rope
 * toward the player every Timer seconds, up to attachedStringCount ropes. Each new rope turns on
 * the QTE and pulls the player back. DetachRope removes ropes oldest first and leaves a particle
 * burst. When the last rope is gone, the player moves again, the distortion eases back to 1 and
 * the component disables itself.
 */
using UnityEngine;

public class AttachRope : MonoBehaviour
{
    public GameObject attach;
    public GameObject player;
    public GameObject QTE;
    
    public GameObject destroyedParticle;
    public GameObject stringMonster;

    public float Timer;
    public bool doneTalking;
    
    [SerializeField] private GameObject particleHolder;
    public int attachedStringCount;
    private int stringCount;
    private float timeElapsed;
    private bool followPlayer;
    private GameObject curAttach;
    public SpawnPoint spawnPoint;
    public GameObject instantiatedMonster;
    
    float distortAmount;

    /// <summary>
    /// Ropes are kept in the order they were attached, so DetachRope always removes the oldest one
    /// first.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> Attaches = new System.Collections.Generic.List<UnityEngine.GameObject>();
    
    // Start is called initially
    void Start() 
    {
        distortAmount = 0.01f;
        Singleton<DialogueSystem.DialogueUIMgr>.Instance.EnableCutsceneUI(true);
        PauseGame.Paused = false;
        Singleton<CameraMgr>.Instance.SmoothDistortionEffect(1.2f);
        if (stringMonster != null)
            instantiatedMonster = Instantiate(stringMonster, transform.position + new Vector3(0, 0.75f, 0), Quaternion.identity);
        player = GameObject.FindGameObjectWithTag("Player");
        GetComponent<BoxCollider2D>().isTrigger = false;

        // If doneTalking is already set at start, the animator stops, the object rises to y 0.15
        // over 2 seconds and the monster fades to 0.7 alpha.
        if (doneTalking)
        {
            GetComponent<Animator>().enabled = false;
            LeanTween.moveY(gameObject, 0.15f, 2f);
            if (stringMonster != null)
            {
                LeanTween.alpha(instantiatedMonster, 0.7f, 2f);
            }
        }
    }

    // Update is called every frame
    void Update() 
    {
        if (!PauseGame.Paused && doneTalking) 
        {
            timeElapsed += Time.deltaTime;
            // For example, with Timer 2 and attachedStringCount 3, ropes appear at about 2, 4 and
            // 6 seconds. After that stringCount keeps climbing, but no more ropes attach.
            if (timeElapsed > Timer) 
            {
                stringCount++;
                if (stringCount <= attachedStringCount) 
                {
                    AttachString();
                    if (Attaches.Count > 0)
                    {
                        QTE.gameObject.SetActive(true);
                        player.GetComponent<CharacterMovement>().PullingBack();
                    }
                }

                // The elapsed time resets even after the limit is reached, so the count check runs
                // once per interval.
                timeElapsed = 0.0f;
            }
        }
    }

    // Instantiate and change position of strings
    void AttachString() 
    {
        // The destination is a snapshot of where the player stands when the rope spawns; it does
        // not follow the player afterwards.
        Vector2 playerPosition = (Vector2)player.transform.position;
        curAttach = Instantiate(attach, transform.position, Quaternion.identity);
        curAttach.GetComponent<RopeScript>().clip = gameObject;
        curAttach.GetComponent<RopeScript>().player = player;
        curAttach.GetComponent<RopeScript>().randomY = Random.Range(-0.15f, 0.45f);
        curAttach.GetComponent<RopeScript>().destination = playerPosition;
        // Parenting makes the rope move with this object.
        curAttach.transform.SetParent(this.gameObject.transform); 
        Attaches.Add(curAttach);
    }
    
    /// <summary>
    /// Call this only while at least one rope is attached; on an empty list, Attaches[0] throws.
    /// The particle appears at the rope's position shifted by (-0.1, -0.05), at z -9, turned -90
    /// degrees about X.
    /// </summary>
    public void DetachRope()
    {
        GameObject destroyedAttach = Instantiate(destroyedParticle, new Vector3(Attaches[0].transform.position.x - 0.1f, Attaches[0].transform.position.y - 0.05f, -9f), Quaternion.AngleAxis(-90, new Vector3(1, 0, 0)));
        destroyedAttach.transform.SetParent(particleHolder.transform);
        Destroy(Attaches[0]);
        Attaches.RemoveAt(0);

        // Destroying the particle holder waits 2 seconds so the last burst can play. Disabling the
        // component stops Update, so no further ropes attach.
        if (Attaches.Count <= 0) {
            Invoke("destroyParticleHolder", 2f);
            player.GetComponent<CharacterMovement>().StartMoving();
            Singleton<CameraMgr>.Instance.SmoothDistortionEffect(1f);
            this.enabled = false;
        }
    }

    void destroyParticleHolder() {
        Destroy(particleHolder);
    }
}
