/*
 * Holds inspector-edited lists, including interface lists, which Odin's serialized base class can
 * store; Tst and Tzt are plain IReact2 data types.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Sirenix.Serialization;
using Sirenix.OdinInspector;

public class Reactor : SerializedMonoBehaviour
{
#pragma warning disable 0108
    public List<IReact2> Reaction2;
     public List<int> intList;
    public List<IReaction> Reaction;
}


[Serializable]
public class Tst : IReact2
{ 
    public int tpar;
}
[Serializable]
public class Tzt : IReact2
{
    public Vector3 v3;
}
