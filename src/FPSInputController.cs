using UnityEngine;

public class FPSInputController : MonoBehaviour {
	// Set by GameManeger when a round starts and ends.
	public static bool levelComplete;
	public static bool pauseBool;
}
