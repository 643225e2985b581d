using System.Collections.Generic;
using UnityEngine;

using DialogueSystem;

// This class is temporary for testing purposes
// The main purpose of this was to understand how the baseframe works with the actual dialogue
public class DialogueUITest : MonoBehaviour
{
	[SerializeField]
	public Dictionary<string, object> branches;

	private string actorID;
	private string seqID;

	// Use this for initialization
	void Start ()
	{
		actorID = "diaTest";
		seqID = "Day1";

		Singleton<DialogueMgr>.Instance.Init();
		Singleton<DialogueMgr>.Instance.BeginDialogue(actorID, seqID);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Space))
			PrintDialogue();
	}

	private void PrintDialogue()
	{
		Debug.Log(Singleton<DialogueMgr>.Instance.GetCurrentNode().name);
		Singleton<DialogueMgr>.Instance.MoveHead();
	}
}
