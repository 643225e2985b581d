using UnityEngine;

// Script to move the character from right to left
public class FallingControls : MonoBehaviour
{
    [SerializeField]
    private float Speed;
    private Rigidbody2D myRigidbody;

    // Start is called before the first frame update
    void Start()
    {
        myRigidbody = GetComponent<Rigidbody2D>();        
    }

    // Update is called once per frame
    void Update()
    {

        myRigidbody.velocity = new Vector3(Input.GetAxis("Horizontal") * Speed, 0, 0);
    }
}
