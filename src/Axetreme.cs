/*
 * Defines a MonoBehaviour whose Start and Update are empty, so attaching it adds no behavior.
 */
using UnityEngine;

public class Axetreme : MonoBehaviour {


	void Start () {
	
	}
	

	void Update () {
	
	}
}
