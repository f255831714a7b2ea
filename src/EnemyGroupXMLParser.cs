/*
 * Parses enemy group definitions from an XML text asset into a list of groups, each a dictionary
 * from a running index to a {Num, Unit} string pair, and returns a random group on request. It is
 * a scene singleton set in Start. GetGroups must run before ReturnRandomGroup, and each call adds
 * to the existing list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class EnemyGroupXMLParser : MonoBehaviour {

	public static EnemyGroupXMLParser enemyParser;
	private TextAsset xmlFile;
	private Dictionary<int,string[]> squad;
	private List<Dictionary<int,string[]>> groups = new List<Dictionary<int,string[]>>();
	private string squadSize;
	private string squadUnit;
	

	void Start(){
		Singelton();
	}

	private void Singelton(){
		if(enemyParser == null){
			enemyParser = this;
		}else if (enemyParser != this){
			Destroy(gameObject);
		}
	}
	
	public void GetGroups(TextAsset file){
		xmlFile = file;
		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver keeps external DTDs or entities from being fetched during loading.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlFile.text);
		XmlNodeList squads = xmlDoc.GetElementsByTagName("Group");
		
		
		foreach (XmlNode node in squads){
			XmlNodeList squadInfo = node.ChildNodes;
			// Create new dictionary
			squad = new Dictionary<int,string[]>();
			
			int i = 0;
			foreach (XmlNode info in squadInfo){
				XmlNodeList units = info.ChildNodes;
				
				// A child lacking Num or Unit reuses the previous child's value, because these
				// fields persist across iterations.
				foreach (XmlNode unit in units){
					if (unit.Name == "Num")
						squadSize = unit.InnerText.Trim();
					if (unit.Name == "Unit")
						squadUnit = unit.InnerText.Trim();
				}
				// Add data to dictionary
				string[] value = {squadSize, squadUnit};
				squad.Add(i, value);
				i++;
			}
			groups.Add (squad);
		}
	}

	public Dictionary<int,string[]> ReturnRandomGroup(){
		// With no groups loaded, Random.Range(0, 0) returns 0 and indexing the empty list throws.
		int r = Random.Range(0, groups.Count);
		return groups[r];
	}
}
