// Stand-in for the store asset's path mover (SWS.splineMove): moves its object through the
// waypoints in order at speed and sets end when it reaches the last one.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public Transform[] waypoints;
		public float speed = 5;
		public bool end;
		int next;

		void Update()
		{
			if (next == waypoints.Length) return;
			transform.position = Vector3.MoveTowards(transform.position, waypoints[next].position, speed * Time.deltaTime);
			if (transform.position == waypoints[next].position && ++next == waypoints.Length) end = true;
		}
	}
}
