/*
 * Holds one static flag, IsHaveTry, which starts false.
 */
using UnityEngine;

public class TryScript
{
    public static bool IsHaveTry=false;
}
