/*
 * Spins this object about its own z axis by speed degrees every frame.
 */
using UnityEngine;

public class FloatingBankFun : MonoBehaviour
{
    public bool moveUp;
    public float speed = 5;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The step is per frame, so speed 5 at 60 fps turns 300 degrees a second.
        transform.Rotate(0, 0, speed);
    }
}
