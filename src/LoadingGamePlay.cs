/*
 * Waits five seconds after start, then loads the scene at build index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LoadingGamePlay : MonoBehaviour
{
    void Start()
    {
        Invoke("Loading", 5f);
    }
    void Update()
    {
        
    }
    public void Loading()
    {
        SceneManager.LoadScene(2);
    }
}
