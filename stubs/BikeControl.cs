// Stand-in for the bike asset's controller, which is not part of this code: the scripts only switch it on and off.
using UnityEngine;

public class BikeControl : MonoBehaviour { }
