using UnityEngine;
using UnityEngine.UI;

public class NameGenDemo : MonoBehaviour {

	public GameObject nameGenObject;
	private Text txt;
	private Lexic.NameGenerator namegen;

	// Use this for initialization
	void Start () {
		txt = GetComponent<Text> ();
		namegen = nameGenObject.GetComponent<Lexic.NameGenerator> ();

		// Call GetNextRandomName() as many times as you want!
		string nameList = "";
		// Builds ten names, each preceded by a newline, so the text begins with an empty line.
		// Needs a Text component here and a NameGenerator on nameGenObject.
		int i = 0;
		while(i<10)
		{
			nameList = nameList + "\n" + namegen.GetNextRandomName();
			++i;
		}

		txt.text = nameList;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
