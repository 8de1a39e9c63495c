// Stand-in for the store asset's first-person controller: CameraControlComponent is the look
// behaviour on the player's camera object, which turns that object only while it is enabled.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
	public CameraControl CameraControlComponent;
}

public class CameraControl : MonoBehaviour
{
	public void Look(Vector3 at)
	{
		if (enabled) transform.rotation = Quaternion.LookRotation(at - transform.position);
	}
}
