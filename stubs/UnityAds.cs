// Stand-in for the video ad service, put on an object named "UnityAds" that GameManeger messages.
using System;
using UnityEngine;

public class UnityAds : MonoBehaviour
{
	void ShowUnityVideo() { Console.WriteLine("video ad shown"); }
}
