/*
 * Pointer events in declaration order, numbered 0 to 4, with OnPointerEnter as the default.
 */
using UnityEngine;

namespace uTools
{
public enum Trigger
{
    OnPointerEnter,
    OnPointerDown,
    OnPointerClick,
    OnPointerUp,
    OnPointerExit,
}
}
