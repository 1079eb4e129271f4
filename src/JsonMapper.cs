/*
 * Declares delegates for creating JSON wrappers and converting imported values, and a struct
 * describing a reflected field or property and its type.
 */
using System;
using System.Reflection;

public delegate IJsonWrapper WrapperFactory ();
public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
internal delegate object ImporterFunc (object input);
internal struct PropertyMetadata {
    public MemberInfo Info;
    public bool       IsField;
    public Type       Type;
}
