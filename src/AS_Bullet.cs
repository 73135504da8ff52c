using UnityEngine;

public class AS_Bullet : MonoBehaviour {
	// Points of the running round; a hit adds to it and GameManeger zeroes it at round start.
	public static int oldPoints;
}
