/*
 * Serialisable data classes for a dialogue tree. A conversation holds a speaker and nodes, nodes
 * hold lines and player responses, and a response can point to a next node.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DialogNode
{
    public string ID;
    public List<string> lines;
    public List<PlayerResponse> response;
}

[Serializable]
public class PlayerResponse
{
    public bool choice;
    public string ID;
    public string summary;
    public List<string> lines;
    public DialogNode nextNode;
}

[Serializable]
public class DialogConvo
{
    public string Speaker;
    public List<DialogNode> ParentDialogue;
}

[Serializable]
public class Dialog
{
    public List<DialogConvo> Conversation;
}
