/*
 * Turns the inspector-set transforms into an array of their current world positions and skips null
 * entries. Returns null when the array is null or empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathEx : MonoBehaviour {
	public Transform[] pathTrans;
	[HideInInspector]
	public List<Vector3> wpsList;
	
	public Vector3[] GetWps() {
		if(pathTrans == null || pathTrans.Length == 0) {
			return null;
		}
		wpsList = new List<Vector3>();
		foreach(Transform tran in pathTrans) {
			if(tran == null) {
				continue;
			}
			wpsList.Add(tran.position);
		}
		if(wpsList == null) {
			return null;
		}
		return wpsList.ToArray();
	}
	void OnDrawGizmos() 
	{
	}
}
