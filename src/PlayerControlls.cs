/*
 * Drives the player's interactions: each frame a raycast from the screen centre shows hand
 * prompts, trigger zones show or hide the bed, door and main-door buttons, and UI callbacks open
 * doors, pick up or drop items and try the main door. Many actions set flags on the AIController,
 * mostly isAlert. The RaycastHit field is shared, so SelectItems acts on whatever Update last hit,
 * and DropItem acts on the index SelectItems last stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControlls : MonoBehaviour
{
    public bool bed;
    public bool hasKey;
    GameController gpc;
   
    public GameObject[] doors;
    public GameObject[] doorsBtn;
    public GameObject MainBtn;
   
    public Transform Cam;
    RaycastHit hit;
   
    public GameObject Open;
    public GameObject close;
    public GameObject gameComp;
    public GameObject Hand;
    public GameObject Hand1;
    public GameObject mainDoor;
    public GameObject[] itemsInHnad;
    AIController ai;
    public Text NoKey;
  
    public GameObject DropItembutton;
    /// <summary>
    /// Index into itemsInHnad of the last selected item, read by DropItem.
    /// </summary>
    int item;
    public bool objdroped;
    public bool keydroped;

    void Start()
    {
        gpc =FindObjectOfType<GameController>();
        ai = FindObjectOfType<AIController>();
      
    }
    void Update()
    {
        // Casts up to 10 units; tag "obj" shows Hand and turns the crosshair red, while tag "key"
        // shows Hand1 and alerts the AI.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        if (Physics.Raycast(ray, out hit, 10f))
        {
            if (hit.collider.gameObject.tag == "obj")
            {
                Hand.SetActive(true);
                GameObject.FindGameObjectWithTag("cross").GetComponent<GUITexture>().color = Color.red;
            }
            else
            {
                Hand.SetActive(false);
            }

            if (hit.collider.gameObject.tag == "key")
            {
                Hand1.SetActive(true);
                ai.isAlert = true;
            }
            else
            {
                Hand1.SetActive(false);
            }
        }
        else
        {
            Hand.SetActive(false);
            Hand1.SetActive(false);
        }
    

    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "bed")
        {
            bed = true;
            ai.hide = true;
            gpc.inbedBtn.SetActive(true);
        }
        
        if (coll.gameObject.tag == "Main")
        {
            MainBtn.SetActive(true);
        }
        if (coll.gameObject.tag == "stair")
        {
           
            ai.isAlert = true;
        }
        if(coll.gameObject.tag.Contains("door"))
        {
            string doorName = coll.gameObject.tag;
            // Only the last character of the tag is read as the door number, so "door3" activates
            // doorsBtn[2]; numbers above 9 cannot be expressed.
            int doorIndex = int.Parse(doorName.Substring(doorName.Length - 1));
            doorsBtn[doorIndex - 1].SetActive(true);
        }
    }
    void OnTriggerExit(Collider coll)
    {
        // Leaving any trigger hides every door button up to doors.Length, so doorsBtn needs at
        // least as many entries as doors.
        for(var i = 0; i < doors.Length; i++)
        {
            doorsBtn[i].SetActive(false);
        }
        if (coll.gameObject.tag == "Main")
        {
        
            MainBtn.SetActive(false);
            NoKey.enabled = false;
        }
        if (coll.gameObject.tag == "bed")
        {
            bed = false;
            ai.hide = false;
            gpc.inbedBtn.SetActive(false);
        }
        // Completion fires on leaving the win trigger, not on entering it.
        if (coll.gameObject.tag == "win")
        {
            MissionComplete();
        }

    }
    public void PlayDoorAnims(int index)
    {
        doors[index].GetComponent<Animator>().enabled = true;
        // The Animator's Open bool toggles the door; only opening alerts the AI and sets dooOpen,
        // and each branch enables one of the two door AudioSources and disables the other.
        if (!doors[index].GetComponent<Animator>().GetBool("Open"))
        {
            doors[index].GetComponent<Animator>().SetBool("Open", true);
            ai.isAlert = true;
            ai.dooOpen = true;
            Open.GetComponent<AudioSource>().enabled = true;
            close.GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            doors[index].GetComponent<Animator>().SetBool("Open", false);
            Open.GetComponent<AudioSource>().enabled = false;
            close.GetComponent<AudioSource>().enabled = true;
        }


    }
    public void SelectItems(int index)
    {
        item = index;
        // The held object (index 0) can be picked up only until it has been dropped, and the key
        // (index 1) only until keydroped is set.
        if (index == 0 && !objdroped)
        {
            DropItembutton.SetActive(true);
            itemsInHnad[0].SetActive(true);
            // Disables whatever the last successful raycast hit, so the button must be pressed
            // while looking at the item.
            hit.collider.gameObject.SetActive(false);
        }

        if (index == 1 && !keydroped)
        {
            hasKey = true;
            hit.collider.gameObject.SetActive(false);
        }
    }
    public void DropItem()
    {
        DropItembutton.SetActive(false);
        // Unparents the held item and hands it to physics so it falls and collides; every drop
        // alerts the AI.
        itemsInHnad[item].transform.parent = null;
        itemsInHnad[item].GetComponent<Rigidbody>().isKinematic = false;
        itemsInHnad[item].GetComponent<Rigidbody>().useGravity = true;
        itemsInHnad[item].GetComponent<MeshCollider>().enabled = true;
        itemsInHnad[item].GetComponent<AudioSource>().enabled = true;

        if (item == 0)
        {
            objdroped = true;
        }
       
        if(item == 1)
        {
            keydroped = true;
        }
        ai.isAlert = true;
    }
    public void MainDoor()
    {
        // Without the key the main door only shows the NoKey message and alerts the AI.
        if (hasKey)
        {
            mainDoor.GetComponent<Animator>().enabled = true;
            gameComp.SetActive(true);
            ai.hide = true;
        }
        else
        {
            NoKey.enabled = true;
            ai.isAlert = true;
        }
    }
    public void MissionComplete()
    {
        gameComp.SetActive(true);
    }
}
