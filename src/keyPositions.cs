/*
 * At scene start, moves the key to one randomly chosen marker, showing that marker and hiding the
 * others.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class keyPositions : MonoBehaviour
{
    public GameObject[] KeyPos;
    public GameObject key;

    void Start()
    {
        // The integer Random.Range excludes its upper bound, so with four markers pos is 0 to 3.
        int pos = Random.Range(0, KeyPos.Length);
        for(int i=0;i< KeyPos.Length; i++)
        {
            if(i == pos)
            {
                KeyPos[i].SetActive(true);
                key.transform.position = KeyPos[pos].transform.position;
                key.transform.rotation = KeyPos[pos].transform.rotation;
            }
            else
            {
                KeyPos[i].SetActive(false);
            }
        }
    }

    
    void Update()
    {
        
    }
}
