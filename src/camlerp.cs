using UnityEngine;

public class camlerp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Both ends are fixed, so frame time sets the value: at 60 fps this gives about 86.7.
        GetComponent<Camera>().fieldOfView = Mathf.Lerp(90, 50,
            Time.deltaTime * 5);
    }
}
