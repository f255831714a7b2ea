/*
 * Darkens sprites entering this trigger to 65% grey and restores them to white on exit, for the
 * collider's own SpriteRenderer and its direct children.
 */
using UnityEngine;

public class CastShadow : MonoBehaviour {

	void Start () {
	
	}
	

	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D coll){
		if(coll.GetComponent <SpriteRenderer>()){
			coll.GetComponent <SpriteRenderer>().color = new Color(0.65f, 0.65f, 0.65f, 1);
		}
		// Iterating a Transform yields only immediate children, not deeper descendants.
		foreach(Transform obj in coll.transform){
			if(obj.GetComponent <SpriteRenderer>()){
				obj.GetComponent <SpriteRenderer>().color = new Color(0.65f, 0.65f, 0.65f, 1);
			}
		}
	}

	void OnTriggerExit2D(Collider2D coll){
		if(coll.GetComponent <SpriteRenderer>()){
			coll.GetComponent <SpriteRenderer>().color = new Color(1f, 1f, 1f, 1);
		}
		foreach(Transform obj in coll.transform){
			if(obj.GetComponent <SpriteRenderer>()){
				obj.GetComponent <SpriteRenderer>().color = new Color(1f, 1f, 1f, 1);
			}
		}
	}
}
