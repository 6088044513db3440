/*
 * Empty class in Common.Utilities; it declares no members at all.
 */
using UnityEngine;


namespace Common.Utilities
{
    public class LogExtend
    {
    }
}
