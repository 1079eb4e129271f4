/*
 * Defines a serializable greeting row of an id and comment text, and a manager that only passes
 * its arguments to the base constructor.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class GreetingCommentData : DataBase.DataBasis
{
    public readonly int id;
    public readonly string comment;

    private GreetingCommentData()
    {
    }

    protected GreetingCommentData(SerializationInfo info, StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }
}

public class GreetingCommentDataManager : DataBase.ManagerBase<GreetingCommentDataManager, GreetingCommentData>
{

    public GreetingCommentDataManager()
        : base("greeting_comments", 1)
    {
    }
}
