/*
 * Holds inspector data for one unit group: a name, unit prefabs, per-unit chance values and a
 * spawn delay.
 */
using UnityEngine;

public class UnitGroupController : MonoBehaviour {

	public string groupName;
	public GameObject[] units;
	public int[] unitChance;
	public float spawnDelay;
}
