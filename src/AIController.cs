/*
 * Drives an enemy that patrols waypoints with a NavMeshAgent, chases the target when alerted and,
 * on reaching it, plays an attack and fails the level. The Controller coroutine started in Start
 * runs one step of a state machine, waits a frame, then starts itself again while the state is
 * Idle, Walk, Alert or Attack; reaching None ends that loop. Walk and Idle alternate at each
 * waypoint, Alert chases, and Attack runs once before setting None.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class AIController : MonoBehaviour 
{	
	private NavMeshAgent agent;

	private Animator anim;
	public GameObject player;
	public bool hide;
	public bool dooOpen;
	public float distance;
	Vector3 heading;
	Vector3 direction;

	public Image bloodspalsh;
	public GameObject EndCam;

	public AudioSource attackAudio;
	public AudioSource hitaudio;

	public AIController.State state;

	public float attackDistance = 3;
	public float alertSpeed = 3;
	
	public Transform parrentPath;

	private int currentIndex;

	

	public float stoppingDistance;

	public bool isAlert;
	public Transform target;
	public Rigidbody rb;

	public enum State
	{
		None,
		Idle,
		Walk, 
		Attack, 
		Alert
	}

	private void Start ()
	{
		agent = this.gameObject.GetComponent<NavMeshAgent>();
		anim = this.gameObject.GetComponent<Animator>();
		StartCoroutine(Controller());

	}

	private void Update ()
	{

	
	}
	/// <summary>
	/// Cycles through the children of parrentPath: at the last child the index drops to -1, so the
	/// increment wraps it to 0. With three children and currentIndex 0, calls return children 1, 2,
	/// 0, 1 in turn.
	/// </summary>
	private Vector3 GetNextWaypoint() {
		if (currentIndex >= (this.parrentPath.childCount - 1))
		{
			this.currentIndex = -1;
		}
		this.currentIndex++;
		return this.parrentPath.transform.GetChild(this.currentIndex).position;
	}
	private IEnumerator Controller()
	{
		
		switch (this.state) {
			case AIController.State.None:

				break;
			case AIController.State.Idle:

            if (agent && agent.enabled){
				agent.SetDestination (this.GetNextWaypoint ());
					this.state = AIController.State.Walk;
				}

				break;
			case AIController.State.Walk:
			// Arrival counts both this script's and the agent's stopping distance, and hasPath
			// keeps a state with no path from reading as arrived.
			if (agent && agent.enabled && this.agent.hasPath && this.agent.remainingDistance < this.stoppingDistance + this.agent.stoppingDistance)
				{
					this.state = AIController.State.Idle;
				}
			else if (this.getPlayerDistance() < this.attackDistance / 2 && !this.hide && dooOpen == true)
				{
					// A stored "day" value of 0 keeps the enemy from alerting even when the target
					// is close, the door is open and the target is not hiding.
					if (PlayerPrefs.GetInt("day") == 0)
					{
						isAlert = false;
					}
					else
					{
						isAlert = true;
					}
				} 
				
				// isAlert is cleared after use, so one set flag causes one switch to Alert.
				if (isAlert==true)
				{
					this.agent.SetDestination(this.target.position);

					this.agent.speed = this.alertSpeed;
					this.anim.speed = 1.2f;
					this.state = AIController.State.Alert;
				isAlert = false;
			}
				
				break;
			case AIController.State.Alert:
			// Once the target is out of range or hiding and the agent reaches its destination, it
			// waits 3 seconds, returns to Idle and breaks out before any chase step.
			if (this.getPlayerDistance () > this.attackDistance || hide == true) {
				if (this.agent && agent.enabled){
					if (this.agent.hasPath && this.agent.remainingDistance < this.stoppingDistance + this.agent.stoppingDistance) {
						yield return new WaitForSeconds (3f);
						this.state = AIController.State.Idle;
						print ("jkahkjfh");
						break;
					}
				}
			
			}

			// Between half and full attackDistance it keeps re-targeting and turns toward the
			// target, slerping by ten times the frame delta.
			if (this.getPlayerDistance () < this.attackDistance && this.getPlayerDistance () > this.attackDistance / 2 && !this.hide) {
					this.agent.SetDestination(this.target.position);
				Vector3 direction = (target.position - transform.position).normalized;
				Quaternion lookRotation = Quaternion.LookRotation(direction);
				transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 10f);
				print ("j233");
				}
			else if (this.getPlayerDistance () < this.attackDistance / 2 && !this.hide && agent.remainingDistance < agent.stoppingDistance + stoppingDistance)  {
				this.agent.isStopped = true;
					agent.enabled = false;
					this.target.GetComponent<FPSPlayer>().CameraControlComponent.enabled = false;
				Vector3 direction = (this.transform.position - target.position).normalized;
				Quaternion lookRotation = Quaternion.LookRotation(direction);
				target.GetComponent<FPSPlayer>().CameraControlComponent.gameObject.transform.rotation = lookRotation;

					print ("stop");

					this.state = AIController.State.Attack;
				}
				break;
			case AIController.State.Attack:
			
			// Plays the attack for 0.5 seconds, shows the blood image for 2 seconds, then calls
			// LevelFail; None stops the coroutine from restarting.
			anim.SetBool ("attack", true);
			EndCam.SetActive (true);
			yield return new WaitForSeconds (0.5f);
			anim.SetBool ("attack", false);
				attackAudio.enabled = true;
				hitaudio.enabled = true;
			
				bloodspalsh.enabled = true;
			
			
				anim.SetBool ("walk", true);



				yield return new WaitForSeconds (2f);
				bloodspalsh.enabled = false;
			FindObjectOfType<GameController>().LevelFail();

			this.state = AIController.State.None;
				break;
		}

		yield return null;

		this.StopCoroutine(Controller());
		if (state.Equals(AIController.State.Idle) || 
		    state.Equals(AIController.State.Walk) || 
		    state.Equals(AIController.State.Alert) || 
		    state.Equals(AIController.State.Attack))
		    {
			this.StopCoroutine(Controller());
			this.StartCoroutine(Controller());
		}		
	}

	void OnTriggerEnter(Collider coll)
	{
		// Any collider whose tag contains "door" has its Animator enabled and its Open flag set.
		if (coll.gameObject.tag.Contains("door"))
		{
			coll.gameObject.GetComponent<Animator>().enabled = true;
			coll.gameObject.GetComponent<Animator>().SetBool("Open", true);
		}
	}

	private float getPlayerDistance()
	{
		// Straight-line distance, not the distance along the nav path.
		return Vector3.Distance(this.target.position, this.transform.position);
	}
}
