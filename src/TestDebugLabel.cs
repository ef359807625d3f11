using UnityEngine;

public class TestDebugLabel : MonoBehaviour {

	public static TestDebugLabel instance;
	UILabel _label;
	// Use this for initialization
	void Start () {
		// The instance started last wins. The label survives scene loads, and each AddText appends
		// one line.
		instance = this;
		_label = GetComponent<UILabel>();
		DontDestroyOnLoad(gameObject);
	}
	
	public void AddText(string str)
	{
		_label.text += str+"\n";
	}
	// Update is called once per frame
	void Update () {
	
	}
}
