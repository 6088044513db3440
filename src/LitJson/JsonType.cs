/*
 * Lists the kinds a JSON value can take; None is first, so a default-initialized field equals
 * None.
 */
using System;

namespace LitJson
{
public enum JsonType {
    None,

    Object,
    Array,
    String,
    Natural,
    Real,
    Boolean
}
}
