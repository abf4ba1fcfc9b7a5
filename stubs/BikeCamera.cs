// Stand-in for the bike asset's follow camera, which is not part of this code: it only holds the bike it follows.
using UnityEngine;

public class BikeCamera : MonoBehaviour
{
	public Transform target;
}
