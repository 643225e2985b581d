using UnityEngine;

public class TEST : MonoBehaviour
{
    [SerializeField] private FrameData testMatrix = new FrameData(3);

    // Start is called before the first frame update
    void Start()
    {
        for (int r = 0; r < 3; r++) //NUMBER OF ROWS
        {
            for (int i = 0; i < testMatrix.rows[r].row.Length; i++)
            {
            }
        }
    }
}
