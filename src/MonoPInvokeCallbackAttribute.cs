/*
 * Attribute that takes a type argument, stores nothing and only marks methods.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
		 // Do nothing.
    }
}
