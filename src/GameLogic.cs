using UnityEngine;

public class GameLogic : MonoBehaviour {

	internal int count;
	
	public GameObject [] prefebList;
	internal GameObject startingPoint;
	public float [] percentageList;
	internal int nowCreated = 0;
	// Use this for initialization
	void Start () {
	

	}

	public Transform[] selectedPath;
	//
	internal float speed= 0.003f;

	internal float speedtoAdded = 0.05f;
	void Update () {
		//increment count by 1 each frame
		count++;

	
		GameObject obj = null;

		//create the next object every 10 frames

		if(count%10==0 && nowCreated<prefebList.Length)
		{
			// One prefab spawns every 10 frames in list order, so the spawn pace depends on frame
			// rate.
			obj = (GameObject)Instantiate(prefebList[nowCreated],prefebList[nowCreated].transform.position,prefebList[nowCreated].transform.rotation);
			// The copy takes its prefab's place, so the loop below moves what was spawned.
			prefebList[nowCreated] = obj;
			nowCreated++;
		}

		if(nowCreated<1)
			return;

		Debug.Log("Created "+count);
		for(int i=0;i<(nowCreated);i++)
	{

			// Each entry advances 0.003 of the path per frame; percentageList needs at least as
			// many entries as prefebList.
			percentageList[i] = percentageList[i]+speed;
			iTween.PutOnPath(prefebList[i], selectedPath, percentageList[i]);
			prefebList[i].transform.LookAt(iTween.PointOnPath(selectedPath, percentageList[i]+speedtoAdded));
	}
}
}
