/*
 * Reports overlaps to a SnappingUnits. Entering another trigger collider sets intersecting to
 * true, and leaving any collider sets it to false. SetSnappingScript must be called before any
 * trigger fires.
 */
using UnityEngine;

public class IntersectionTrigger : MonoBehaviour {
	SnappingUnits snappingScript;

	GameObject Target_Object;
	bool Check_Flag;

	public void SetSnappingScript(SnappingUnits script)
	{
		snappingScript = script;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.isTrigger)
		{
			snappingScript.SetIntersecting(true);
		}
		else
		{

		}
	}

	void OnTriggerExit(Collider other)	
	{
		snappingScript.SetIntersecting(false);
	}
}
