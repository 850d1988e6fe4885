/*
 * Wraps one value of type T in a public field that callers can reassign.
 */
using UnityEngine;

public class Result<T>
{
    public T val;
}
