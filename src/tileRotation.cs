using UnityEngine;

public class tileRotation : MonoBehaviour{

    public float rotateSpeed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Spins about z at rotateSpeed degrees per second, independent of frame rate.
        transform.Rotate(0f,0f,rotateSpeed*Time.deltaTime);
    }

}
