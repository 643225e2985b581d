using UnityEngine;

public class Depressor : MonoBehaviour
{
    [SerializeField]
    private float grayScaleAmount;
    // Start is called before the first frame update
    void Start()
    {
        Singleton<CameraMgr>.Instance.SetGrayScaleAmount(grayScaleAmount);
    }
}
